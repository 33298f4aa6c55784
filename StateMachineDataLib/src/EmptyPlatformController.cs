/*
 * Platform controller with no backend: it is always idle, drops every queued request, and gives no
 * default language id.
 */
namespace StateMachineDataLib {
    public class EmptyPlatformController : PlatformController {
        public EmptyPlatformController() { }

        public override string GetDefaultLanguageId() {
            return null;
        }

        public override bool IsIdle() {
            return true;
        }

        protected override void Execute(Request request) {}
    }
}
