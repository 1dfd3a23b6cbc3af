// Stand-in for the USB temperature/humidity sensor, which can't be had here.
// Each read returns what a text file says now: the file named by the environment
// variable HUM232U_SENSOR, else sensor.txt in the working folder; one name=value a line
// (state, Temperature, HUM, OutTemp, OutHUM, and probes as D1=data,upper,lower).
using System;
using System.Collections.Generic;
using System.IO;

namespace HUM232U.Stubs
{
    public static class SensorDevice
    {
        public static Dictionary<string, string> Read()
        {
            string path = Environment.GetEnvironmentVariable("HUM232U_SENSOR") ?? "sensor.txt";
            Dictionary<string, string> report = new Dictionary<string, string>();
            if (!File.Exists(path))
                return report;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    report[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return report;
        }
    }
}
