/*
 * Keeps four running game counters as shared static Stat objects and stores them in a binary file
 * under the user's application-data folder. Load must run first. It either reads the file or, when
 * none exists, creates zeroed counters and saves them at once, so the fields are set afterwards.
 * Other code changes a counter through Value. Save writes each counter's name and value in a fixed
 * order, and Load reads them back in that same order.
 */
using System;
using System.IO;

namespace Belvinix
{
    [Serializable]
    public class Stat
    {
        private string name;
        private int value;

        /// <summary>
        /// Acquire a stat by passing in the name of the stat and
        /// the previous stat's value.
        /// </summary>
        /// <param name="name">The name of the stat</param>
        /// <param name="value">The previous stat's value</param>
        public Stat(string name, int value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Settable so callers can change a counter in place, such as incrementing kills; the name
        /// stays fixed after construction.
        /// </summary>
        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    public static class Stats
    {
        /// <summary>
        /// These four are null until Load runs, so Save and any read of Value depend on Load having
        /// been called first.
        /// </summary>
        public static Stat Kills;
        public static Stat Deaths;
        public static Stat Wins;
        public static Stat Losses;

        private static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belvinix", "Stats.dat");

        /// <summary>
        /// Save Stats
        /// </summary>
        public static void Save()
        {
            if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belvinix")))
            {
                Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belvinix"));
            }

            // File.Create truncates any existing file, so each save rewrites all four records from
            // the start.
            FileStream fileStream = File.Create(path);
            BinaryWriter writer = new BinaryWriter(fileStream);
            StatData stats = new StatData();

            stats.Kills = Kills;
            stats.Deaths = Deaths;
            stats.Wins = Wins;
            stats.Losses = Losses;

            // Each record is a length-prefixed string followed by a four-byte integer; for
            // example, Kills with value 3 takes one prefix byte, five name bytes and four value
            // bytes, ten bytes in total.
            WriteStat(writer, stats.Kills);
            WriteStat(writer, stats.Deaths);
            WriteStat(writer, stats.Wins);
            WriteStat(writer, stats.Losses);
            writer.Close();
        }

        /// <summary>
        /// Load Stats
        /// </summary>
        public static void Load()
        {
            if (File.Exists(path))
            {
                using FileStream fileStream = File.Open(path, FileMode.Open);
                BinaryReader reader = new BinaryReader(fileStream);
                StatData stats = new StatData();
                // Records carry no keys, so this read order must match the write order in Save;
                // the names come from the file rather than from these defaults.
                stats.Kills = ReadStat(reader);
                stats.Deaths = ReadStat(reader);
                stats.Wins = ReadStat(reader);
                stats.Losses = ReadStat(reader);
                reader.Close();

                Kills = stats.Kills;
                Deaths = stats.Deaths;
                Wins = stats.Wins;
                Losses = stats.Losses;
            }
            else
            {
                Kills = new Stat("Kills", 0);
                Deaths = new Stat("Deaths", 0);
                Wins = new Stat("Wins", 0);
                Losses = new Stat("Losses", 0);

                Save();
            }
        }

        private static void WriteStat(BinaryWriter writer, Stat stat)
        {
            writer.Write(stat.Name ?? string.Empty);
            writer.Write(stat.Value);
        }

        private static Stat ReadStat(BinaryReader reader)
        {
            string name = reader.ReadString();
            int value = reader.ReadInt32();
            return new Stat(name, value);
        }
    }

    [Serializable]
    public class StatData
    {
        public Stat Kills;
        public Stat Deaths;
        public Stat Wins;
        public Stat Losses;
    }
}
