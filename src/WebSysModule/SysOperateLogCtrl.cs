/*
 * Writes one SysOperateLog row stamped with the database's NOW(). The row goes either into the
 * caller's transaction or through a connection this method opens and disposes itself.
 */
using System;
using System.Data;
using MySqlConnector;

namespace TelraTix.WebSysModule
{
	/// <summary>
	/// 系统操作日志（表 SysOperateLog）。
	/// </summary>
	public class SysOperateLogCtrl
	{
		/// <summary>
		/// 写一条操作日志：用户、功能、内容和时间。
		/// </summary>
		/// <param name="UserCode">用户代码。</param>
		/// <param name="FunCode">功能代码，可为空。</param>
		/// <param name="LogText">日志内容。</param>
		/// <param name="ConnectionString">数据库连接字符串，Trans 为空时使用。</param>
		/// <param name="Trans">所在的事务，可为空。</param>
		public static void AddOptLog(int UserCode, string FunCode, string LogText, string ConnectionString, IDbTransaction Trans)
		{
			using(MySqlCommand cmd = new MySqlCommand(
				"INSERT INTO SysOperateLog(UserCode,FunCode,LogText,OptTime) VALUES(@UserCode,@FunCode,@LogText,NOW())"))
			{
				cmd.Parameters.AddWithValue("@UserCode", UserCode);
				cmd.Parameters.AddWithValue("@FunCode", FunCode);
				cmd.Parameters.AddWithValue("@LogText", LogText);
				// In a transaction the command borrows the transaction's open connection, which
				// stays the caller's to close. ConnectionString is then unused, and Trans must be
				// a MySqlTransaction for the casts to hold.
				if(Trans != null)
				{
					cmd.Connection = (MySqlConnection)Trans.Connection;
					cmd.Transaction = (MySqlTransaction)Trans;
					cmd.ExecuteNonQuery();
					return;
				}
				using(MySqlConnection conn = new MySqlConnection(ConnectionString))
				{
					conn.Open();
					cmd.Connection = conn;
					cmd.ExecuteNonQuery();
				}
			}
		}
	}
}
