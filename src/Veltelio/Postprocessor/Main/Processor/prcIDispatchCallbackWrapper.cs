/*
 * Adapts any callback object to the callback and event interfaces by forwarding each interface
 * method to the object's method of the same name, with the same arguments, found at run time
 * through reflection. The object's runtime type is read once in the constructor. Every forward
 * goes through one helper that swallows any exception, so a missing method or a failure inside the
 * callback never reaches the caller.
 */
using System;
using System.Reflection;

namespace Veltelio.Postprocessor.Main.Processor
{
	/// <summary>
	/// Wrapper class for IPMPostProcessorCallback dispatch object so that we can force use early binding
	/// </summary>
	public class prcIDispatchCallbackWrapper : IPMPostProcessorCallback, IPMPostProcessorEvents
	{
	#region Fields
		private readonly object m_callback;
		private readonly Type m_typeCallback;
	#endregion


	#region Constructors
		public prcIDispatchCallbackWrapper( object a_callback )
		{
			this.m_callback = a_callback;
			// A null callback throws here, because GetType is called on it.
			this.m_typeCallback = m_callback.GetType();
		}
	#endregion


	#region IPMPostProcessorCallback Members

		public void OnProgress( int a_iStep, int a_iTotal, int a_iStage )
		{
			Invoke( nameof(OnProgress), a_iStep, a_iTotal, a_iStage );
		}

		public void OnCompleted( int a_iStep, int a_iTotal, int a_iStage, int a_iErrorCode )
		{
			Invoke( nameof(OnCompleted), a_iStep, a_iTotal, a_iStage, a_iErrorCode );
		}

		public void OnError( int a_iErrorCode, string a_sDescription, int a_iStage )
		{
			Invoke( nameof(OnError), a_iErrorCode, a_sDescription, a_iStage );
		}

		public void OnMessage( int a_iErrorCode, string a_sDescription )
		{
			Invoke( nameof(OnMessage), a_iErrorCode, a_sDescription );
		}

		public void OnCompletedPartial(string a_sOutputFile)
		{
			Invoke(nameof(OnCompletedPartial), a_sOutputFile);
		}
	#endregion


	#region Helper methods
		private void Invoke( string a_sFunction, params object[] a_params )
		{
			try
			{
				m_typeCallback.InvokeMember( a_sFunction, System.Reflection.BindingFlags.InvokeMethod, null, m_callback, a_params );
			}
			catch
			{
			}
		}
	#endregion
	}
}
