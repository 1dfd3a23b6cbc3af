/*
 * Groups the probes from the latest sensor read; TEMPer.ReadSensor replaces Sensors with a new
 * list on each read.
 */
using System.Collections.Generic;

namespace HUM232U.ClassModle
{
    public class CDevice
    {
        public List<CSensor> Sensors { get; set; } = new List<CSensor>();
    }
}
