/*
 * Immutable record of why a scan stopped: the error kind, a message, the progress reached and an
 * optional caller-supplied context. The constructor rejects an undefined error value, a null
 * message or a null progress, but accepts a null context.
 */
using System;
using System.Diagnostics;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan {
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public sealed class ScanInterruptedDetails {
		private readonly ScanErrorType m_Error;
		private readonly string m_Message;
		private readonly ScanProgress m_Progress;
		private readonly object m_Context;

		public ScanErrorType Error {
			get { return m_Error; }
		}

		public string Message {
			get { return m_Message; }
		}

		public ScanProgress Progress {
			get { return m_Progress; }
		}

		public object Context {
			get { return m_Context; }
		}

		public ScanInterruptedDetails(ScanErrorType error, string message, ScanProgress progress, object context) {
			// Enum.IsDefined also rejects integers cast to ScanErrorType that match no named
			// member.
			if (!Enum.IsDefined(typeof(ScanErrorType), error)) throw new ParameterException("error", error);
			if (message == null) throw new ParameterException("message", message);
			if (progress == null) throw new ParameterException("progress", progress);
			m_Error = error;
			m_Message = message;
			m_Progress = progress;
			m_Context = context;
		}

		private string GetDebuggerDisplay() {
			// Progress and Context are left out of the debugger text; only Error and Message
			// appear.
			return string.Format("{0}: {1} = {2} :: {3} = {4}", nameof(ScanInterruptedDetails), nameof(Error), Error, nameof(Message), Message);
		}
	}
}
