// Stand-in for the Firebase Analytics SDK: records and prints logged events, sends nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public override string ToString() => Name + "=" + Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public class LoggedEvent
    {
        public string Name { get; }
        public Parameter[] Parameters { get; }
        public LoggedEvent(string name, Parameter[] parameters) { Name = name; Parameters = parameters; }
        public object this[string parameterName] => Parameters.FirstOrDefault(p => p.Name == parameterName)?.Value;
        public override string ToString() => Name + " {" + string.Join(", ", Parameters.Select(p => p.ToString())) + "}";
    }

    public static class FirebaseAnalytics
    {
        public static readonly List<LoggedEvent> LoggedEvents = new List<LoggedEvent>();

        /// <summary>
        /// The Firebase SDK checks event and parameter names against its naming rules and limits.
        /// This stub accepts any name, keeps every event in LoggedEvents and prints it.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var e = new LoggedEvent(name, parameters ?? new Parameter[0]);
            LoggedEvents.Add(e);
            Console.WriteLine("Firebase: " + e);
        }
    }
}
