/*
 * Loads site settings from the XML file named by the configFile app setting and exposes them as a
 * DataSet. Each value lives in row 0 of a table: the fixed properties use the "Global" table, and
 * the string indexer uses "UserDefine". Getters return an empty string when the table, row or
 * column is missing. Setters go through AddRowValue, which creates the table or column as needed.
 * Changes reach the file only when SaveToXml is called.
 */
#region
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Globalization;
using TelraTix.WebSysModule;
#endregion
namespace TelraTix.Config
{
	[Serializable]
	public class WebSiteSetting : DataSet
	{
		/// <summary>
		/// Physical path of the settings file, set by the constructor and reused by SaveToXml.
		/// </summary>
		string _SettingXMLFile;
		/// <summary>
		/// 网站的名称。
		/// </summary>
		public string WebSiteName
		{
			get
			{
				try
				{
					// A missing table (null), an empty table or an absent column throws here and
					// is caught, so the getter returns "".
					return Tables["Global"].Rows[0]["WebSiteName"].ToString();
				}
				catch(Exception)
				{
					return "";
				}				
			}
			set
			{
				AddRowValue("Global","WebSiteName",value);
			}
		}
		/// <summary>
		/// 标题条上的背景图片。
		/// </summary>
		public string TopTableBackImage
		{
			get
			{
				try
				{
					return Tables["Global"].Rows[0]["TopTableBackImage"].ToString();
				}
				catch(Exception)
				{
					return "";
				}	
			}
			set
			{
				AddRowValue("Global","TopTableBackImage",value);
			}
		}
		/// <summary>
		/// 登陆页面的背景图片。
		/// </summary>
		public string WebSiteLoginPagebackImage
		{
			get
			{
				try
				{
					return Tables["Global"].Rows[0]["WebSiteLoginPagebackImage"].ToString();
				}
				catch(Exception)
				{
					return "";
				}
			}
			set
			{
				AddRowValue("Global","WebSiteLoginPagebackImage",value);
			}
		}

		/// <summary>
		/// 提供通过初名称设置和读取自定义字符串。
		/// </summary>
		public string this[string VarName]
		{
			get
			{
				// An empty name is rejected with the same exception as null.
				if(VarName == null || VarName.Length ==0)
					throw new ArgumentNullException("VarName");
				try
				{
					return Tables["UserDefine"].Rows[0][VarName].ToString();
				}
				catch(Exception)
				{
					return "";
				}
				
			}
			set
			{
				if(VarName == null || VarName.Length ==0)
					throw new ArgumentNullException("VarName");
				AddRowValue("UserDefine",VarName,value);
			}
		}
		/// <summary>
		/// 读取XML配置文件，生成配置对象。
		/// </summary>
		public WebSiteSetting()
		{
			_SettingXMLFile = ConfigurationManager.AppSettings["configFile"];
			if(_SettingXMLFile == null || _SettingXMLFile.Length == 0)
				throw new ConfigurationErrorsException(Resource.NotFineConfigElement +"configFile");
			// The setting holds a virtual path. HttpContext.Current must exist, so construction
			// works only during a web request.
			_SettingXMLFile = HttpContext.Current.Server.MapPath(_SettingXMLFile);
			ReadXml(_SettingXMLFile);
		}
		/// <summary>
		/// 保存XML配置文件。
		/// </summary>
		public void SaveToXml()
		{
			MyFunctionLib.CoverReadOnlyFile(_SettingXMLFile);
			WriteXml(_SettingXMLFile);
		}
		/// <summary>
		/// 快速导航
		/// </summary>
		public DataTable WebSiteQuickNavigation
		{
			get
			{
				// Returns null when the loaded XML has no table of that name.
				return Tables["WebSiteQuickNavigation"];
			}
		}
		/// <summary>
		/// Returns the row's cells with celladd appended; a null row yields a one-element array.
		/// </summary>
		private object[] AddRowCell(DataRow row,object celladd)
		{
			if(row == null)
				return new object[]{celladd};
			object[] newrow = new object[row.ItemArray.Length + 1];
			int i;
			for(i = 0;i < row.ItemArray.Length;i++)
			{
				newrow[i] = row.ItemArray[i];
			}
			newrow[i] = celladd;
			return newrow;
		}
		/// <summary>
		/// 添加数据行到数据集中。
		/// </summary>
		/// <param name="TableName">表名。</param>
		/// <param name="FieldName">字段名。</param>
		/// <param name="Value">值。</param>
		void AddRowValue(string TableName,string FieldName,string Value)
		{
			if(TableName == null || TableName.Length == 0)
				throw new ArgumentNullException("TableName");
			if(FieldName == null || FieldName.Length == 0)
				throw new ArgumentNullException("FieldName");
			// Only row 0 is read or written. The branches cover a missing table, a missing column
			// with or without a row, and an existing column with or without a row.
			if( Tables.IndexOf(TableName) == -1)
			{
				DataTable dt = new DataTable(TableName);
				// The new table takes the culture of the calling thread.
				dt.Locale = CultureInfo.CurrentCulture;
				Tables.Add(dt);
				dt.Columns.Add(new DataColumn(FieldName));
				object[] nr = new object[]{Value};
				dt.Rows.Add(nr);
			}
			else
			{
				if(Tables[TableName].Columns.IndexOf(FieldName) == -1)
				{
					if(Tables[TableName].Rows.Count == 0)
					{
						Tables[TableName].Columns.Add(new DataColumn(FieldName));
						object[] nr = new object[]{Value};
						Tables[TableName].Rows.Add(nr);
					}
					else
					{
						// The new column cannot simply be filled in place, so the old row's values
						// are captured, the row removed, the column added, and an extended row
						// added back. Example: cells [a, b] plus value c become [a, b, c] under
						// the three columns.
						object[] nr = AddRowCell(Tables[TableName].Rows[0],Value);
						Tables[TableName].Rows.RemoveAt(0);
						Tables[TableName].Columns.Add(new DataColumn(FieldName));
						Tables[TableName].Rows.Add(nr);
					}
				}
				else
				{
					int fieldIndex = Tables[TableName].Columns.IndexOf(FieldName);
					if(Tables[TableName].Rows.Count == 0)
					{
						// The other cells stay null; for example, with columns [A, B], setting B
						// adds the row [null, Value].
						object[] nr = new object[Tables[TableName].Columns.Count];
						nr[fieldIndex] = Value;
						Tables[TableName].Rows.Add(nr);
					}
					else
					{
						// Overwrites the value in place; any rows after row 0 are left as they
						// are.
						Tables[TableName].Rows[0][FieldName] = Value;
					}					
				}
			}
		}
	}
}
