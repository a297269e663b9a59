/*
 * Provides a base page class, a serializable record for event bindings, and shared key constants.
 * During init, the page reads binding records from an XML file whose path mirrors its own path
 * under an XMLFile folder. It binds entries not marked IsFireLater before base.OnInit and the rest
 * after it. During load, it checks the requested page against a page list kept in session; on a
 * match it logs, signs out, clears the session and redirects. It then registers the shared script
 * file once and disables caching. Most script helpers have an instance form that forwards to a
 * static form taking the page, so other pages and controls can reuse them.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using System.IO;

using TelraTix.WebSysModule;
using TelraTix.WorkFlowDotNet;
using System.Data.OleDb;

namespace TelraTix.Config {
	/// <summary>
	/// Base class for pages that want XML-driven event binding, the session page-list check and the
	/// JavaScript helpers below.
	/// </summary>
	public class ClientPage:Page
	{

        /// <summary>
        /// Key for the WorkFlowPage.js include; OnLoad tests it so the include and the
        /// changeControlCss startup call are added once per page.
        /// </summary>
        public const string RegClientScriptName="RegClientScriptName";

        /// <summary>
        /// Never assigned in this class; IsThisWorkSuccess only reads it, so any change must come
        /// from a derived page.
        /// </summary>
        protected bool m_IsThisWorkSuccess=false;


        public bool IsThisWorkSuccess
        {
            get { return m_IsThisWorkSuccess; }
        }



        /// <summary>
        /// Registers a startup call to SetToFiredControl with the control's ClientID. The key
        /// AddControlID is fixed, so when several events bubble in one request only the first
        /// registration is emitted.
        /// </summary>
        public static void ScriptSetScrollTopGotoFired(Page page,Control control)
        {
            // The control is checked before the page, so a call with both null reports the
            // control.
            if(control==null) 
                throw new ArgumentNullException("control");

            if(page==null)
                throw new ArgumentNullException("page");

            string jvsContID =control.ClientID;

            page.ClientScript.RegisterStartupScript(
                page.GetType(),
                "AddControlID", 
                "<script language=javascript>SetToFiredControl('"+jvsContID+"');</script>\n");
        }

        /// <summary>
        /// Every bubbled event records its source before normal bubbling. A source that is not a
        /// Control becomes null through the as cast and makes ScriptSetScrollTopGotoFired throw.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs args) {

            if(source!=null)
            {
                ScriptSetScrollTopGotoFired(this,source as Control);
            }

            return base.OnBubbleEvent (source, args);
        }


        protected override void OnInit(EventArgs e)
        {
             
            EventBindingInfoHelper infos=null;

            // Builds the XML path from the page's physical path. Example: root C:\App\ and page
            // C:\App\Admin\User.aspx give the slice Admin\User.aspx, which ends up as
            // Admin\User.xml under XMLFile. Substring assumes the physical path starts with
            // BaseDirectory.
            string tmppath=Request.PhysicalPath;
            string root=AppDomain.CurrentDomain.BaseDirectory;

            string file =root+"\\XMLFile\\"+tmppath.Substring(root.Length);
          
            //提取文件路径
            file=Path.GetDirectoryName(file)+@"\" +  Path.GetFileNameWithoutExtension(file) +  ".xml";

            // When no file exists, infos stays null and both binding passes are skipped, so the
            // page initialises as a plain page.
            if(File.Exists(file) )
            {
                // 读取文件的xml
                using(StreamReader r=File.OpenText(file))
                {
                    // LoadFromXML reads from the reader's underlying stream; the using block
                    // closes it once loading is done.
                    infos=EventBindingInfoHelper.LoadFromXML(r.BaseStream);
                }
            }
         
            if(infos!=null && infos.BindingInfos!=null && infos.BindingInfos.Count>0)
            {

                // First pass: entries not marked IsFireLater are bound before base.OnInit, so they
                // are attached before the page's Init event is raised.
                EventHanderBindingLater later= new EventHanderBindingLater(this.Page);
                foreach(EventBindingInfo info in infos.BindingInfos)
                {
                    if( !info.IsFireLater )
                        later.BindEvent(info); //绑定自定义的OnInit事件，提前执行
                }
            }
            
            base.OnInit (e);
            // Second pass with a new binder: IsFireLater entries are bound after base.OnInit has
            // raised Init.
            if(infos!=null && infos.BindingInfos!=null && infos.BindingInfos.Count>0)
            {

                EventHanderBindingLater later= new EventHanderBindingLater(this.Page);
                foreach(EventBindingInfo info in infos.BindingInfos)
                {
                    if( info.IsFireLater )
                        later.BindEvent(info); //绑定自定义的OnInit事件，但延后执行
                }
            }
        }

        protected override void OnLoad(EventArgs e) {

            //检查权限
            if (Session != null && Session[ApplicationConst.AppMenuPageList] != null)
            {
                //请求页面
                string ReqPage = Request.Url.LocalPath.ToUpper();
                // Makes ReqPage upper-case and application-relative. Example: application path
                // /App and local path /App/Admin/User.aspx give ADMIN/USER.ASPX. At the site root,
                // or when the prefix does not match, only the leading slash is dropped.
                if (Request.ApplicationPath != null)
                {
                    if (Request.ApplicationPath.Length > 1 && ReqPage.StartsWith(Request.ApplicationPath.ToUpper()))
                    {
                        ReqPage = ReqPage.Substring(Request.ApplicationPath.Length + 1);
                    }
                    else
                        ReqPage = ReqPage.Substring(1);
                }
                // IndexOf compares with Equals, so list entries must already be in the same
                // upper-case relative form to match.
                ArrayList pages=(ArrayList)Session[ApplicationConst.AppMenuPageList];

                if (pages != null && pages.IndexOf(ReqPage) != -1)
                {
                    //写操作日志
                    int usercode = Convert.ToInt32(this.User.Identity.Name);
                    SysOperateLogCtrl.AddOptLog(usercode, null, "越权访问页面：" + ReqPage+Environment.NewLine+"From:"+Request.ServerVariables["HTTP_REFERER"], ConfigInfo.CONNECTION_STRING, null);
                    

                    //取得配置文件重定向的地址
                    CustomErrorsSection ErrSction = ConfigurationManager.GetSection("system.web/customErrors") as CustomErrorsSection;
                    // Falls back to ~/INDEX.ASPX; when the customErrors section can be read, its
                    // DefaultRedirect is used instead.
                    string timeoutRelocation = "~/INDEX.ASPX";
                    if (ErrSction != null) {
                        timeoutRelocation = ErrSction.DefaultRedirect;
                    }
                    // Appends the NoAllow flag with ? or & depending on whether a query exists.
                    // Example: ~/INDEX.ASPX becomes ~/INDEX.ASPX?NoAllow, and ~/a.aspx?x=1 becomes
                    // ~/a.aspx?x=1&NoAllow.
                    if (timeoutRelocation.IndexOf('?') == -1)
                        timeoutRelocation += "?NoAllow";
                    else
                        timeoutRelocation += "&NoAllow";


                    // Sign-out and session clearing must come before Response.Redirect, because
                    // that overload ends the response and nothing after it runs.
                    FormsAuthentication.SignOut();
                    //清除会话
                    SessionStateSection session = (SessionStateSection)ConfigurationManager.GetSection("system.web/sessionState");
                    // An in-process session is abandoned as a whole; for other modes only the
                    // UserInfoObj entry is removed.
                    if (session.Mode == SessionStateMode.InProc)
                    {
                        Session.Abandon();
                    }
                    else
                    {
                        Session.Remove("UserInfoObj");
                    }

                    Response.Redirect(timeoutRelocation);
                }
            }

            // Registered once per page; the try/catch in the startup script keeps a missing
            // changeControlCss function from raising a browser error.
            if (!Page.ClientScript.IsClientScriptBlockRegistered(RegClientScriptName))
            {
                string jvsFileName = MyFunctionLib.GetApplicationPath(Request) + "/ScriptFiles/WorkFlowPage.js";
                ClientScript.RegisterClientScriptBlock(this.GetType(),RegClientScriptName,
                    "<script language=javascript type='text/javascript'  src='" + jvsFileName + "'></script>");

                ClientScript.RegisterStartupScript(this.GetType(), "changeControlCss",
                    "<script language=javascript>try{changeControlCss(\"input\");\n"
                    + "changeControlCss(\"textarea\");}catch(e){}</script>");
            }

            //设置不取得缓存
            Response.ExpiresAbsolute=DateTime.Now.AddDays(-1);
            // A past absolute expiry together with zero Expires stops the browser from reusing a
            // cached copy.
            Response.Expires = 0;

			// base.OnLoad runs last, so the page's own Load handlers run after the check and
			// script registration.
			base.OnLoad (e);
        }


        public  void ScriptShowAlert(String MessageStr )
        {
            // With no control, the static overload registers a page-level alert script.
            ScriptShowAlert(Page,null,MessageStr);
        }

        /// <summary>
        /// A null control does nothing here, whereas the static form would fall back to a
        /// page-level alert.
        /// </summary>
        public  void ScriptShowAlert(WebControl c,string msg)
        {
            if(c!=null)
            ScriptShowAlert(Page,c,msg);
        }
        /// <summary>
        /// With no control, the alert goes into a script block under a fresh GUID key, so several
        /// alerts in one request all appear. With an enabled control, the alert is attached to its
        /// click instead; a disabled control gets nothing, and the page is not needed in that
        /// branch.
        /// </summary>
        public static void ScriptShowAlert(Page page,WebControl c, String MessageStr )
        {
            
            if(c==null)
            {
                if(page==null)
                    throw new ArgumentNullException("page");

                page.ClientScript.RegisterClientScriptBlock(
                    page.GetType(),
                    Guid.NewGuid().ToString().Replace("-",""),
                    GetAlertScript(MessageStr));
            }
            else if(c.Enabled)
            {
                c.Attributes.Add("onclick","alert(\""+FormatMsg(MessageStr)+"\");");
            }
        }

        /// <summary>
        /// Returns a whole script element; FormatMsg escapes the text so it stays inside the
        /// double-quoted JavaScript string.
        /// </summary>
        public static string GetAlertScript(string MessageStr)
        {
            return "<script language=javascript>alert(\"" + FormatMsg(MessageStr) + "\");</script>";
        }

        public  void ScriptShowConfirm(WebControl c,string msg)
        {
            if(c!=null && c.Enabled)
                c.Attributes.Add("onclick","if(!confirm(\""+FormatMsg(msg)+"\")) return false;");
        }

        /// <summary>
        /// Escapes text for a double-quoted JavaScript literal inside a script tag; null gives an
        /// empty string. Example: Say "hi" followed by a newline becomes Say \"hi\" followed by the
        /// two characters \n.
        /// </summary>
        static string FormatMsg(string str)
        {
           if(str==null) return "";
             // Backslashes are escaped first; if this ran later, it would double the backslashes
             // added by the quote and line-break steps.
             str = str.Replace("\\", "\\\\");
            str = str.Replace("\"","\\\"");
            str = str.Replace("\n","\\n");
            str = str.Replace("\r","\\r");
            // Splits </ into two concatenated literals so the HTML parser never sees a closing tag
            // inside the script. Example: a</b becomes a<"+"/b, which JavaScript rejoins to a</b.
            str = str.Replace("</","<\"+\"/");
            return str;
        }
        public  void ScriptGetFocus(Control c)
        {
            if(c!=null)
                ScriptGetFocus(Page,c);
            
        }
        /// <summary>
        /// Registers the CSP_focus helper and the call for this control under fixed keys, so only
        /// the first control focused in a request takes effect.
        /// </summary>
        public static void ScriptGetFocus(Page page,Control c)
        {
            if(c!=null)
            {

                page.ClientScript.RegisterClientScriptBlock(page.GetType(),"CSP-focus-function",
                    "<script language=\"JavaScript\">function CSP_focus(id) {  var o = document.getElementById(id); if (o != null) o.focus(); }</script>");

                page.ClientScript.RegisterStartupScript(page.GetType(), "CSP-focus",
                    "<script language=\"JavaScript\">CSP_focus('" + c.ClientID + "');</script>"); 
            }
        }
        public  void ScriptSetPressEnterFire(Control input,WebControl btn)
        {
            // Nothing is registered for a missing input or button, or for a disabled button.
            if(input==null || btn==null || !btn.Enabled)
                return;

            ScriptSetPressEnterFire(this,input.ClientID,btn.ClientID);
        }
        public static  void ScriptSetPressEnterFire(Page page,string inputID,string btnID)
        {
            if(page==null)
                throw new ArgumentNullException("page");

            // The script element's event and for attributes tie it to the input's keydown; key
            // code 13 (Enter) moves focus to the button. Each call uses a GUID key, so bindings
            // for several inputs coexist.
            string str="<script event='onkeydown' for='"+inputID+"'> \n" +
                "\tif(event.keyCode==13) \n" +
                "\t\tdocument.getElementById('"+btnID+"').focus(); \n"+
                "</script>";

            page.ClientScript.RegisterClientScriptBlock(page.GetType(),
                Guid.NewGuid().ToString().Replace("-",""),
                str);

        }

        /// <summary>
        /// Returns a bare SetMainToUrl call expression with the normalised URL and
        /// ConfigInfo.UrlShowTarget; callers wrap it in a script block or an onclick.
        /// </summary>
        protected string GetSetMaintoUrlScript(string Url)
        {
            
            Url=GetSetMainToUrl(Url);

            return "SetMainToUrl(\"" + Url + "\",'" + ConfigInfo.UrlShowTarget + "')";
        }
        protected string GetSetMainToUrl(string Url)
        {
            return GetSetMainToUrl(this,Url);
        }
        public static string GetSetMainToUrl(Page page,string Url)
        {
            if(Url==null || Url.Length==0) return "";

            Url=Url.Replace('\\','/');

            // Only the upper-cased copy is used for the prefix tests, so the returned URL keeps
            // its case.
            string tmp = Url.ToUpper();
            if (!tmp.StartsWith("HTTP://") && !tmp.StartsWith("/") && !tmp.StartsWith("FTP://"))
            {
                Url = Url.Trim();

                if(Url.StartsWith("~/") && page!=null )
                    Url=page.ResolveUrl(Url);
                else
                {
                    if (Url.IndexOf('/') != 0)
                        Url = "/" + Url;

                    //需要加虚拟目录, 在本机中，虚拟目录跟Web目录一致
                    if (page != null) {
                        Url = MyFunctionLib.GetApplicationPath(page.Request) + Url;
                    }
                }
            }

            // ApplyAppPathModifier is applied to every result whenever a page is given, including
            // absolute URLs.
            if(page!=null)
                Url=page.Response.ApplyAppPathModifier(Url) ; 

            return Url;
        }

        public void ScriptSetMainframeTo(string Url)
        {
            if(Url==null || Url.Length==0) return;

            // The key SetMainframeTo is fixed per page type, so only the first URL set in a
            // request is used.
            if(!Page.ClientScript.IsStartupScriptRegistered(this.GetType(),"SetMainframeTo"))
                Page.ClientScript.RegisterStartupScript(this.GetType(),"SetMainframeTo",
                "<script  language=JavaScript>"+ GetSetMaintoUrlScript(Url) + "</script>");
        }
        public void ScriptSetMainframeTo(WebControl c,string Url)
        {
            if(Url==null||Url.Length==0) return;

            // Enabled is checked for WebControl and Disabled for HtmlControl below. The trailing
            // return false cancels the click's default submit or navigation.
            if(c!=null && c.Enabled)
                c.Attributes.Add("onclick",GetSetMaintoUrlScript(Url)+";return false;");
        }
        public void ScriptSetMainframeTo(HtmlControl c,string Url)
        {
            if(Url==null||Url.Length==0) return;

            if(c!=null && !c.Disabled)
                c.Attributes.Add("onclick",GetSetMaintoUrlScript(Url)+";return false;");
        }

        public void ScriptReturnComePage(WebControl c)
        {
            // The referrer is escaped with FormatMsg because it is placed inside a double-quoted
            // string.
            if(c!=null && c.Enabled)
                c.Attributes.Add("onclick",
                    "window.location.href=\""+ FormatMsg(ComeFromUrl) +"\";return false;");
        }
        public void ScriptReturnComePage(HtmlControl c)
        {
            if(c!=null && !c.Disabled)
                c.Attributes.Add("onclick",
                    "window.location.href=\""+ FormatMsg(ComeFromUrl) +"\";return false;");
        }

         public string ComeFromUrl
        {
            // Read from the Referer header, so it is null when the browser sent none; FormatMsg
            // then turns it into an empty string.
            get { return Request.ServerVariables["HTTP_REFERER"]; }
        }


        public  void ScriptOpenBlankWindow(string Url,string winAtt)
        {
            ScriptOpenBlankWindow(this,Url,winAtt);
        }
        public static void ScriptOpenBlankWindow(Page page,string Url,string winAtt)
        {
            if(page==null)
                throw new ArgumentNullException("page");

            if(Url==null || Url.Length==0) return;

            // The URL is normalised first, and winAtt is inserted as the window.open features
            // string. The fixed key OpenWindow means only one window opens per request.
            Url=GetSetMainToUrl(page,Url);

            string str="<script language=javascript>window.open(\""+Url+"\",'_blank','"+winAtt+"')</script> ";
            page.ClientScript.RegisterClientScriptBlock(
                page.GetType(),
                "OpenWindow",
                str);
        }
        public  void ScriptOpenBlankWindow(WebControl btn,string Url)
        {
            // Unlike most click helpers, this one does not check Enabled; it only skips a null
            // button or an empty URL.
            if(Url==null || Url.Length==0 || btn==null) return;
            Url=GetSetMainToUrl(this,Url);
            btn.Attributes.Add("onclick", "window.open(\"" + Url + "\");return false;");
        }

        public void ScriptOnfocusGetDate(WebControl c)
        {
            ScriptOnfocusGetDate(this,c);
        }
        /// <summary>
        /// The Calendar.js include uses a fixed key, so it is emitted once however many fields use
        /// it, and it is registered even when c is null. The focus handler calls calendar() only
        /// for fields that are neither disabled nor read-only.
        /// </summary>
        public static void ScriptOnfocusGetDate(Page page,WebControl c)
        {
            if(page!=null)
            {
                page.ClientScript.RegisterClientScriptBlock(
                    page.GetType(),"Script_InputClickGetDate",
                    ScriptGetDateFunction(page.Request));

                if(c!=null && c.Enabled)
                    c.Attributes.Add("onfocus","if(!this.disabled && !this.readOnly)calendar();return false;");
            }
        }

        public  static string ScriptGetDateFunction(System.Web.HttpRequest request)
        {
            string jvsFileName = MyFunctionLib.GetApplicationPath(request) + "/ScriptFiles/Calendar.js";

            return "<SCRIPT src='" + jvsFileName + "' type=text/javascript></SCRIPT>";
        }

        public void  ScriptSetClickGetGroupman(WebControl c,bool CanSelectMul,string SelectType,
            WebControl keepRtnValue,bool submitparentwindow)
        {
            // Defaults the return value type to Name/GroupCode.
            ScriptSetClickGetGroupman( c,CanSelectMul,SelectType,
                keepRtnValue,"Name/GroupCode",submitparentwindow);
        }
        public void  ScriptSetClickGetGroupman(WebControl c,bool CanSelectMul,string SelectType,
            WebControl keepRtnValue,string rtnValueType,bool submitparentwindow)
        {
            // The instance path always passes the numeric value of GROUPUSER_TYPE.USER as the
            // group codes.
            int usergroup=Convert.ToInt32(GROUPUSER_TYPE.USER);

            ScriptSetClickGetGroupman(this,usergroup.ToString(),c,CanSelectMul,SelectType,
                keepRtnValue,rtnValueType,submitparentwindow);
        }

        /// <summary>
        /// Each call defines a function with a GUID-suffixed name that opens GetGroupUsers.aspx in
        /// a modal dialog. The function writes the decoded return value into keepRtnValue's
        /// element. keepRtnValue must not be null, because its ClientID is read while the script is
        /// built.
        /// </summary>
        public static void  ScriptSetClickGetGroupman(Page page, string GroupCodes,WebControl c,bool CanSelectMul,string SelectType,
            Control keepRtnValue,string rtnValueType,bool submitparentwindow)
        {
            if(page==null) return ;

            // A null or empty group code list falls back to 1.
            if(GroupCodes==null || GroupCodes.Length==0)
                GroupCodes = "1";

            string FuncName=  "GetGroupman" + Guid.NewGuid().ToString().Replace("-","");
            string jvsFileName = MyFunctionLib.GetApplicationPath(page.Request) + "/DesktopModules/ReceiveAndSendDoc/GetGroupUsers.aspx";

            // IsShowUser is TRUE only when SelectType is exactly USER, a case-sensitive
            // comparison.
            bool isshowuser = SelectType == "USER" ? true : false;

            string jvsFunction = "<script language=javascript>function " + FuncName +
                "() {var rtnstr;\n" +
                "rtnstr = window.showModalDialog(\"" + jvsFileName + "?" +
                "CanSelectMul=" + ((CanSelectMul == true) ? "TRUE" : "FALSE") +
                "&IsShowUser=" + ((isshowuser == true) ? "TRUE" : "FLASE") +
                "&SelectType=" + SelectType +
                "&GroupCodes=" + GroupCodes +
                "&rtnValueType="+rtnValueType+"\"" +
                ",'','dialogWidth:20;" +
                "dialogHeight=20');\n" +
                "if (rtnstr== undefined||rtnstr==\"\")\treturn false;else \n\t" +
                "document.all['" + keepRtnValue.ClientID + "'].value=decodeURIComponent(rtnstr);\n";
            
            // The final return value becomes the click's result: true lets the click go on to
            // submit after a value is chosen, false cancels it. A cancelled or empty dialog
            // returns false either way.
            if (submitparentwindow == true) jvsFunction += "return true";
            else jvsFunction += "return false";

            jvsFunction += "\n}\n</script>";

            page.ClientScript.RegisterClientScriptBlock(page.GetType(),FuncName,jvsFunction);

            // For a null or disabled control, the function is still registered but never wired to
            // a click.
            if (c != null && c.Enabled)
                c.Attributes.Add("onclick",
                    "return " + FuncName + "();");
        }

    

        public  void ScriptSetClickGetDataDict(WebControl c,string DictName,bool CanSelectMul,
            WebControl keepRtnValue,string ReturnType,bool submitparentwindow)
        {
            ScriptSetClickGetDataDict(this,c,DictName,CanSelectMul,keepRtnValue,
                ReturnType,submitparentwindow);
        }

        /// <summary>
        /// Same dialog pattern for GetDataDict.aspx, except that the dictionary name and return
        /// type are URL-encoded in Unicode form. For a missing or disabled control, nothing is
        /// registered at all.
        /// </summary>
        public static void  ScriptSetClickGetDataDict(Page page,WebControl c,string DictName,bool CanSelectMul,
            Control keepRtnValue,string ReturnType,bool submitparentwindow)
        {
            if(c==null || !c.Enabled) return;
            if(page==null) return ;

            string FuncName=  "GetDataDict" + Guid.NewGuid().ToString().Replace("-","");
            string jvsFileName = MyFunctionLib.GetApplicationPath(page.Request) + "/DesktopModules/DataDictionary/GetDataDict.aspx";

            string jvsFunction = "<script language=javascript>function " + FuncName +
                                 "() {var rtnstr;\n" +
                                 "rtnstr = window.showModalDialog(\"" + jvsFileName + "?" +
                                 "CanSelectMul=" + ((CanSelectMul == true) ? "TRUE" : "FALSE") +
                                 "&NodeName=" + System.Web.HttpUtility.UrlEncodeUnicode(DictName) +
                                 "&ReturnType=" + System.Web.HttpUtility.UrlEncodeUnicode(ReturnType) +
                                 "\",'','dialogWidth:20;" +
                                "dialogHeight=20');\n" +
                                "if (rtnstr== undefined||rtnstr==\"\")\treturn false;else \n\t" +
                                "document.all['" + keepRtnValue.ClientID + "'].value=decodeURIComponent(rtnstr);\n";
            
            if(submitparentwindow)
                jvsFunction+="return true";
            else 
                jvsFunction+="return false";

            jvsFunction+="\n}\n</script>";

            page.ClientScript.RegisterClientScriptBlock(page.GetType(),FuncName,jvsFunction);
            c.Attributes.Add("onclick","return " + FuncName+"();");
        }

        public static  void ScriptSetClickOneFilePath(Page page,WebControl c,string selectPath,
            WebControl keepRtnValue)
        {
            // Defaults IsSubmit to false, so choosing a file never submits the form.
            ScriptSetClickOneFilePath(page, c, selectPath, keepRtnValue, false);
        }
    
        public static void ScriptSetClickOneFilePath(Page page, WebControl c, string selectPath,
            Control keepRtnValue, bool IsSubmit)
        {
            if (c == null || !c.Enabled) return;
            if (page == null) return;

            string FuncName = "GetDataDict" + Guid.NewGuid().ToString().Replace("-", "");
            string jvsFileName = MyFunctionLib.GetApplicationPath(page.Request) + "/Admin/SelectOneWebFile.aspx";

            string jvsFunction = "<script language=javascript>function " + FuncName +
                                 "() {var rtnstr;\n" +
                                 "rtnstr = window.showModalDialog(\"" + jvsFileName + "?" +
                                 "selectedPath=" + System.Web.HttpUtility.UrlEncodeUnicode(selectPath) +
                                 "\",'','dialogWidth:40;" +
                                "dialogHeight=40');\n" +
                                "if (rtnstr== undefined||rtnstr==\"\")\treturn false;else \n\t" +
                                "document.all['" + keepRtnValue.ClientID + "'].value=decodeURIComponent(rtnstr);\n";

            // ToString().ToLower() turns the flag into the JavaScript literal true or false.
            jvsFunction += "return " + IsSubmit.ToString().ToLower();

            jvsFunction += "\n}\n</script>";

            page.ClientScript.RegisterClientScriptBlock(page.GetType(), FuncName, jvsFunction);
            c.Attributes.Add("onclick", "return " + FuncName + "();");
        }

  
        public  void ScriptSetClickOpenSendMsg(WebControl c,string userGroupCode,string UserName)
        {

            // One OpenSendMsg function is registered per page type under a fixed key. It opens
            // MessageShow.aspx in a fixed-size window with the given id and name as query values.
            string winURL = MyFunctionLib.GetApplicationPath(Request) + "/DesktopModules/Message/MessageShow.aspx";


            string script="<script language=javascript> \n "  
                +"function OpenSendMsg(ID,Name)"   
                + "\n{  \n" 
                + "\t//参数要编码成UniCode码以防乱码\n"
                + "\twindow.open (\"" + winURL + "?SendToname=\" + \n" 
                + "\tName+ \"&SendToid=\" + ID,\n"
                + "\t\"_blank\",\"status=no,resizable=0,toolbar=no," 
                + "menubar=no,scrollbars=no,width=310,height=175,left=200,top=150\");\n"
                + "} </script>";

            Page.ClientScript.RegisterClientScriptBlock(GetType(),"ScriptSetClickOpenSendMsg",script);

            // The click passes this control's group code and the user name URL-encoded in Unicode
            // form.
            if(c!=null && c.Enabled)
                c.Attributes.Add("onclick","return OpenSendMsg('"+userGroupCode+"','"
                    + HttpUtility.UrlEncodeUnicode(UserName)+"');");
           
        }




        public void ScriptSetGoMainBox(string BoxID)
        {
            // Registers the MainBox navigation as a page-level script block under a fixed key, so
            // it runs once per request.
            Page.ClientScript.RegisterClientScriptBlock(
                GetType(),"RetutnMainBox",
                "<script language=javascript>"+ getReturnMainBoxScript(BoxID) +"</script>");
        }

        public void ScriptSetGoMainBox(WebControl c,string BoxID)
        {
            if(c!=null && c.Enabled)
                c.Attributes.Add("onclick",getReturnMainBoxScript(BoxID)+";return false;");
        }
        public void ScriptSetGoMainBox(HtmlControl c,string BoxID)
        {
            if(c!=null && !c.Disabled)
                c.Attributes.Add("onclick",getReturnMainBoxScript(BoxID)+";return false;");
        }

        public string getReturnMainBoxScript(string BoxID)
        {
            // A null or empty BoxID becomes 0. The relative path then goes through
            // GetSetMainToUrl, so it gets a leading slash and the application path prefix.
            if(BoxID==null || BoxID.Length==0)  BoxID="0";
            return GetSetMaintoUrlScript("DesktopModules/ReceiveAndSendDoc/MainBox.aspx?BoxID="+BoxID);
        }

        public void ScriptCloseWindow(WebControl c)
        {
            // Clears window.opener before closing; the expression then calls top.close() whenever
            // window.close() gives a falsy result.
            if(c!=null)
                c.Attributes.Add("onclick","window.opener=null;if(!window.close())top.close();return false;");
        }

        public void ScriptCloseWindow()
        {
             Page.ClientScript.RegisterClientScriptBlock(GetType(),"closeWindow","<script language=javascript>window.opener=null;if(!window.close())top.close();</script>");
        }

        public void ScriptGetValueFromInput(Control cTo,WebControl cFrom)
        {
            if(cTo==null || cFrom==null) return;

            // One-way copy: when cFrom loses focus, its value is written into cTo's element; edits
            // made to cTo are not copied back.
            cFrom.Attributes.Add("onblur","document.all['"+cTo.ClientID+"'].value = document.all['"+cFrom.ClientID+"'].value;");
        }

        public void ScriptHiddenControl(WebControl c)
        {
            // visibility:hidden keeps the control's layout space, and the control still takes part
            // in postback.
            if(c!=null)
                c.Attributes.Add("style","visibility:hidden;");
        }


        public bool VsIsUserCanManage
        {
            get
            {
                // Computed once via MenuTreeCtrl.IsThisManCanEditThisFun for the current user,
                // then cached in ViewState so later reads and postbacks reuse the stored answer.
                object tvalue = ViewState["SYS___VsIsUserCanManage"];
                if (tvalue == null)
                {
                    bool b = MenuTreeCtrl.IsThisManCanEditThisFun(Context.User.Identity.Name,Request);
                    ViewState["SYS___VsIsUserCanManage"]=b;
                    return b;
                }
                else return (bool)tvalue;
            }
        }

	}

    #region id绑定
    /// <summary>
    /// One binding record loaded by EventBindingInfoHelper.LoadFromXML. OnInit reads IsFireLater to
    /// decide whether the record binds before or after base.OnInit; the whole record is handed to
    /// EventHanderBindingLater.BindEvent.
    /// </summary>
    [Serializable]
    public class EventBindingInfo
    {

        private bool m_IsPagePostBack;
        private bool m_IsFireLater;
        private string m_DllVirtualPath;
        private string m_ClassFullName;
        private string m_EventHanderFullName;
        private string m_EventName;
        private string m_ControlID;
        private string m_HanderFunctionName;

        public bool IsPagePostBack
        {
            get { return m_IsPagePostBack; }
            set { m_IsPagePostBack = value; }
        }


        public bool IsFireLater
        {
            get { return m_IsFireLater; }
            set { m_IsFireLater = value; }
        }


        public string DllVirtualPath
        {
            get { return m_DllVirtualPath; }
            set { m_DllVirtualPath = value; }
        }


        public string ClassFullName
        {
            get { return m_ClassFullName; }
            set { m_ClassFullName = value; }
        }

        public string EventHanderFullName
        {
            get { return m_EventHanderFullName; }
            set { m_EventHanderFullName = value; }
        }

        public string EventName
        {
            get { return m_EventName; }
            set { m_EventName = value; }
        }


        public string ControlID
        {
            get { return m_ControlID; }
            set { m_ControlID = value; }
        }

        public string HanderFunctionName
        {
            get { return m_HanderFunctionName; }
            set { m_HanderFunctionName = value; }
        }
    }
   #endregion


    /// <summary>
    /// Holds only constant key names and one setting, so it is never instantiated with data.
    /// </summary>
    public struct ApplicationConst
    {
        public const string AppPageCodeName = "AppPageCodeName";

        /// <summary>
        /// Session key for the ArrayList of pages that OnLoad matches each request against.
        /// </summary>
        public const string AppMenuPageList = "AppMenuPageList";

        //系统常量（即版本号）
        public static readonly string SysVersion = ConfigurationManager.AppSettings["SysVersion"];	
        /// <summary>
        /// Application-relative path, given with ~ and backslashes.
        /// </summary>
        public const string AppErrorLogFileName = "~\\SysLogFile\\SysLogMsg.txt";
        public const string AppHolidayCatch = "HolidayCatch";

        public const string AppHolidayCatchStartDate = "HolidayCatchStartDate";


        public const string SsnUserID = "Ssn_UserID";
    }
}
