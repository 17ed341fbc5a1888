/*
 * Adapts an Action to ITimerCallBackSettable. Each elapsed callback invokes it, skips a null
 * action and swallows any exception.
 */
namespace Privotec.Sdk
{
	using System;
	
	using Privotec.Context;
	

	/// <summary>
	/// Time回调代理
	/// </summary>
	public class TimeCallBackProxy : ITimerCallBackSettable
	{
		public TimeCallBackProxy(Action action)
		{
			this._callBack = action;
		}

		private Action _callBack { get; set; }
		
		public void TimerElapedCallBack()
		{
			try
			{
				_callBack?.Invoke();
			}
			catch (Exception)
			{
			}
		}
	}
}
