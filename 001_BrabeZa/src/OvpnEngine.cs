/*
 * Defines read-only event payloads: an EOvpnEventType with optional text and a last-event flag, a
 * progress percentage, and a plain text payload.
 */
using System;

namespace BrabeZa
{
	public class OvpnEventArgs : EventArgs
	{
		public OvpnEventArgs(EOvpnEventType type)
		{
			this.Type = type;
			this.LastEvent = false;
		}

		/// <summary>
		/// Only this constructor can set LastEvent to true; the other two leave it false. Only the
		/// string overload fills Data, which stays null otherwise.
		/// </summary>
		public OvpnEventArgs(EOvpnEventType type, bool lastEvent)
		{
			this.Type = type;
			this.LastEvent = lastEvent;
		}

		public OvpnEventArgs(EOvpnEventType type, string data)
		{
			this.Type = type;
			this.Data = data;
			this.LastEvent = false;
		}

		public EOvpnEventType Type { get; private set; }
		public string Data { get; private set; }
		public bool LastEvent { get; private set; }
	}

	public class ProgressEventArgs : EventArgs
	{
		public ProgressEventArgs(int percent)
		{
			this.Percent = percent;
		}
		public int Percent { get; private set; }
	}

	public class DataEventArgs : EventArgs
	{
		public DataEventArgs(string data)
		{
			this.Data = data;
		}
		public string Data { get; private set; }
	}
}
