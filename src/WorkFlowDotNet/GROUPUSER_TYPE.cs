using System;

namespace TelraTix.WorkFlowDotNet
{
	/// <summary>
	/// 组织用户的类型。
	/// </summary>
	public enum GROUPUSER_TYPE
	{
		USER = 1
	}
}
