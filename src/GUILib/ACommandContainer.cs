namespace GUILib {
    using System.Collections.Generic;
    using GUILib.Types;

    /// <summary>
    /// <para> Console commands by name; each gets the argument string of the typed line.
    /// </summary>
    public abstract class ACommandContainer {
        Dictionary<string, ExecuteCommandProc> containerDictionary = new Dictionary<string, ExecuteCommandProc>();

        public Dictionary<string, ExecuteCommandProc> ContainerDictionary {
            get { return containerDictionary; }
        }

        /// <summary> Writes a line to the console.
        /// </summary>
        protected void print(string message) {
            global::Console.Instance.Write(message, LoggerLevel.Debug);
        }
    }
}
