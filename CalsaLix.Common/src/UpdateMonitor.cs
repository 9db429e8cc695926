using System;

namespace CalsaLix.Common
{
    /// <summary>
    /// Flags an update in progress: Update sets IsUpdating, and disposing the returned object
    /// clears it. Calling Update again before that dispose throws, so updates cannot nest.
    /// </summary>
    public class UpdateMonitor
    {
        public bool IsUpdating { get; internal set; }

        private class UpdateTracker : IDisposable
        {
            UpdateMonitor _monitor;


            public UpdateTracker(UpdateMonitor monitor)
            {
                _monitor = monitor;
                _monitor.IsUpdating = true;
            }
            /// <summary>
            /// Clears the flag even if called twice; a using block ties the flag to the update's
            /// scope.
            /// </summary>
            public void Dispose()
            {
                _monitor.IsUpdating = false;
            }
        }

        public IDisposable Update()
        {
            if (IsUpdating)
            {
                throw new InvalidOperationException("Already updating");
            }

            return new UpdateTracker(this);
        }

        public override string ToString()
        {
            return string.Format("UpdateMonitor: {0}", IsUpdating ? "Updating" : "Not Updating");
        }
    }
}
