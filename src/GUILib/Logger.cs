namespace GUILib {
    using GUILib.Types;

    /// <summary>
    /// <para> Writes named lines to an output such as the console.
    /// </summary>
    public class Logger {
        string name;
        ConsoleOut output;

        public Logger(string name, ConsoleOut output) {
            this.name = name;
            this.output = output;
        }

        public void Debug(string message) {
            output("[" + name + "] " + message, LoggerLevel.Debug);
        }

        public void Error(string message) {
            output("[" + name + "] " + message, LoggerLevel.Error);
        }
    }
}
