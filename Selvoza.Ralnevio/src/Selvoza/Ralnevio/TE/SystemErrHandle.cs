/*
 * Routes an unhandled-exception message into the messenger's active chat session or, when there is
 * none, starts a new chat with it if the network is connected.
 */
using Selvoza.Lib;

namespace Selvoza.Ralnevio.TE {
	public class SystemErrHandle {
		public SystemErrHandle() {
		}

		public static void SendUnHandleExceptionMessage(string excepMsg) {
			FormTEMessenger messenger=FormTEMessenger.Instance;
			if(messenger!=null&&messenger.ChatInSession) {
				messenger.SendSysExcepMsg(excepMsg);
				return;
			}
			if(StaticLib.IsConnectedNet()) {
				FormTE form=FormTE.Instance;
				if(form!=null) form.StartChat(excepMsg);
			}
		}
	}
} // namespace Selvoza.Ralnevio.TE
