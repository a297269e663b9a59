// Functions that the scripts of TelraTix.Config.ClientPage call.

// Scrolls to the control that fired the postback (ClientPage.OnBubbleEvent).
function SetToFiredControl(id) {
	var o = document.getElementById(id);
	if (o != null) o.scrollIntoView();
}

// Opens url in the frame named target, else in this window (ClientPage.GetSetMaintoUrlScript).
function SetMainToUrl(url, target) {
	var f = target ? window.top.frames[target] : null;
	(f || window).location.href = url;
}
