// calendar(): put on a text box's onfocus (ClientPage.ScriptOnfocusGetDate); shows a date picker
// beside the box and writes the picked date (yyyy-mm-dd) into it.
function calendar() {
	var box = document.activeElement;
	var picker = document.createElement("input");
	picker.type = "date";
	picker.value = box.value;
	picker.onchange = function () { box.value = picker.value; picker.blur(); };
	picker.onblur = function () { if (picker.parentNode) picker.parentNode.removeChild(picker); };
	box.parentNode.insertBefore(picker, box.nextSibling);
	picker.focus();
}
