/*
 * Base for platform back ends that runs stats requests one at a time. Calls enqueue request
 * objects, and OnUpdate runs at most one per call, and only while the subclass reports itself
 * idle. Subclasses supply the idle test, what each request does, and the default language id.
 */
using System.Collections.Generic;
using System.Linq;

namespace StateMachineDataLib {
    public abstract class PlatformController : IActor {
        private readonly Queue<Request> RequestQueue = new Queue<Request>();

        /// <summary>
        /// Because this runs before any subclass constructor body, every controller starts with a
        /// current-stats request already queued.
        /// </summary>
        protected PlatformController() {
            RequestCurrentStats();
        }

        public abstract bool IsIdle();
        protected abstract void Execute(Request request);
        public abstract string GetDefaultLanguageId();

        public void OnUpdate() {
            if (RequestQueue.Any() && IsIdle()) {
                Request request = RequestQueue.Dequeue();
                Execute(request);
            }
        }

        public void RequestCurrentStats() {
            RequestQueue.Enqueue(new RequestCurrentStatsRequest());
        }

        public void StoreStats() {
            RequestQueue.Enqueue(new StoreStatsRequest());
        }

        public void ResetAllStats() {
            RequestQueue.Enqueue(new ResetAllStatsRequest());
        }

        public virtual void OnGui() {}

        /// <summary>
        /// Requests carry no data; their runtime type alone tells Execute what to do.
        /// </summary>
        protected abstract class Request {
            protected Request() {}
        }

        protected class StoreStatsRequest : Request {
            public StoreStatsRequest() {}
        }

        protected class RequestCurrentStatsRequest : Request {
            public RequestCurrentStatsRequest() {}
        }

        protected class ResetAllStatsRequest : Request {
            public ResetAllStatsRequest() {}
        }
    }
}
