// Stand-in for the Kochava analytics SDK: records and prints events, sends nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Kochava
{
    public enum EventType { LevelComplete, Purchase, RegistrationComplete, TutorialComplete, AdView }

    public class Event
    {
        public string EventTypeName { get; }
        public string name, userId, currency, level;
        public double price, duration, quantity, spatialX, spatialY, spatialZ, ratingValue, maxRatingValue;
        public bool completed;
        public string ReceiptData { get; private set; }
        public string ReceiptSignature { get; private set; }

        public Event(EventType type) { EventTypeName = type.ToString(); }
        public Event(string customEventName) { EventTypeName = customEventName; }

        public void setReceiptFromGooglePlayStore(string receiptData, string receiptDataSignature) { ReceiptData = receiptData; ReceiptSignature = receiptDataSignature; }

        public override string ToString()
        {
            var sb = new StringBuilder(EventTypeName).Append(" {");
            string sep = "";
            void Add(string k, object v) { sb.Append(sep).Append(k).Append('=').Append(Convert.ToString(v, CultureInfo.InvariantCulture)); sep = ", "; }
            if (name != null) Add("name", name);
            if (userId != null) Add("userId", userId);
            if (level != null) Add("level", level);
            if (currency != null) Add("currency", currency);
            if (price != 0) Add("price", price);
            if (duration != 0) Add("duration", duration);
            if (quantity != 0) Add("quantity", quantity);
            if (spatialX != 0) Add("spatialX", spatialX);
            if (spatialY != 0) Add("spatialY", spatialY);
            if (spatialZ != 0) Add("spatialZ", spatialZ);
            if (ratingValue != 0) Add("ratingValue", ratingValue);
            if (maxRatingValue != 0) Add("maxRatingValue", maxRatingValue);
            if (completed) Add("completed", true);
            if (ReceiptData != null) Add("receipt", ReceiptData.Length + " chars");
            return sb.Append('}').ToString();
        }
    }

    public static class Tracker
    {
        public static readonly List<Event> SentEvents = new List<Event>();
        public const string DeviceId = "KA-STANDIN-DEVICE";

        /// <summary>
        /// Returns the same fixed string on every device, whereas the Kochava SDK returns the ID it
        /// assigned to this install.
        /// </summary>
        public static string GetDeviceId() => DeviceId;

        public static void SendEvent(Event e)
        {
            SentEvents.Add(e);
            Console.WriteLine("Kochava: " + e);
        }
    }
}
