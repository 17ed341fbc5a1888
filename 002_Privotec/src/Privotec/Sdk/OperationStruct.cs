namespace Privotec.Sdk
{
	using System;
	

	/// <summary>
	/// 行为日志生成结构
	/// </summary>
	internal class OperationStruct
	{
		/// <summary>
		/// 结构创建时间
		/// </summary>
		public DateTime RegistryTime { get; set; }

		/// <summary>
		/// 回调
		/// </summary>
		public Action CallableObject { get; set; }

		/// <summary>
		/// 实例ID
		/// </summary>
		public int InstanceID { get; set; }

		/// <summary>
		/// 时间间隔
		/// </summary>
		public double timeSpan { get; set; }
	}
}
