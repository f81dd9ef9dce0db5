/*
 * Declares the operations a platform push notification backend must provide: log levels,
 * registration, sending, reading and deleting tags, id lookup, subscription toggling, posting,
 * hashed email sync and location prompting. All members return void.
 */
using System.Collections.Generic;

public interface OneSignalPlatform {
   void SetLogLevel (OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);
   void RegisterForPushNotifications ();
   void SendTag (string tagName, string tagValue);
   void SendTags (IDictionary<string, string> tags);
   void GetTags ();
   void DeleteTag (string key);
   void DeleteTags(IList<string> keys);
   void IdsAvailable();
   void SetSubscription (bool enable);
   void PostNotification (Dictionary<string, object> data);
   void SyncHashedEmail(string email);
    void PromptLocation();

}
