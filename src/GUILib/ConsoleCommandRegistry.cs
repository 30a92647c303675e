namespace GUILib {
    using System.Collections.Generic;
    using GUILib.Types;

    /// <summary>
    /// <para> Registered command containers, and running a typed command line through them.
    /// </summary>
    public class ConsoleCommandRegistry {
        static ConsoleCommandRegistry instance;

        List<ACommandContainer> containers = new List<ACommandContainer>();

        ConsoleCommandRegistry() { }

        public static ConsoleCommandRegistry Instance {
            get {
                if (instance == null) {
                    instance = new ConsoleCommandRegistry();
                }
                return instance;
            }
        }

        public void Register(ACommandContainer container) {
            containers.Add(container);
        }

        public void UnRegister(ACommandContainer container) {
            containers.Remove(container);
        }

        /// <summary> The first word names the command, the rest is its argument string. An unknown command
        /// <para> writes an error line.
        /// </summary>
        public void ExecuteCommand(string line) {
            line = line.Trim();
            if (line.Length == 0) {
                return;
            }
            int split = line.IndexOf(' ');
            string name = split < 0 ? line : line.Substring(0, split);
            string parameters = split < 0 ? string.Empty : line.Substring(split + 1).Trim();
            foreach (ACommandContainer container in containers.ToArray()) {
                ExecuteCommandProc command;
                if (container.ContainerDictionary.TryGetValue(name, out command)) {
                    command(parameters);
                    return;
                }
            }
            global::Console.Instance.Write("Unknown command '" + name + "'", LoggerLevel.Error);
        }
    }
}
