// Stand-in for the Discord game SDK, whose client is a host program: it keeps the rich presence,
// prints it when it changes and answers each update at the next RunCallbacks.
using System;
using System.Collections.Generic;

namespace Discord
{
    public enum CreateFlags
    {
        NoRequireDiscord = 1
    }

    public enum Result
    {
        Ok = 0
    }

    public struct ActivityAssets
    {
        public string LargeImage;
        public string LargeText;
    }

    public struct Activity
    {
        public string State;
        public string Details;
        public ActivityAssets Assets;
        public bool Instance;
    }

    public class ActivityManager
    {
        public delegate void UpdateActivityHandler(Result result);

        internal readonly List<UpdateActivityHandler> pending = new List<UpdateActivityHandler>();

        public Activity activity { get; private set; }

        public void UpdateActivity(Activity activity, UpdateActivityHandler callback)
        {
            if (!activity.Equals(this.activity))
                Console.WriteLine("Discord: " + activity.Details + " | " + activity.State + " | " + activity.Assets.LargeText);
            this.activity = activity;
            pending.Add(callback);
        }
    }

    public class Discord : IDisposable
    {
        readonly ActivityManager activityManager = new ActivityManager();

        /// <summary>
        /// Client id and flags are ignored and construction never fails, unlike the SDK, whose
        /// constructor throws ResultException when it can't start.
        /// </summary>
        public Discord(long clientId, ulong flags) { }

        public ActivityManager GetActivityManager() => activityManager;

        public void RunCallbacks()
        {
            var callbacks = activityManager.pending.ToArray();
            activityManager.pending.Clear();
            foreach (var callback in callbacks)
                callback(Result.Ok);
        }

        public void Dispose() => Console.WriteLine("Discord: disposed");
    }
}
