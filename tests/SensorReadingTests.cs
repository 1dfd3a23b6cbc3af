/*
 * Checks ReadSensor against hand-worked values, and checks that the state and the probe list
 * follow only the latest report.
 */
using Xunit;

namespace HUM232U.Tests
{
    public class SensorReadingTests : Harness
    {
        [Fact]
        public void ReadingsKeepMaxMinMeanAndDewPoint()
        {
            Sensor("Temperature=20 HUM=50");
            temper.ReadSensor();
            Sensor("Temperature=30 HUM=50");
            temper.ReadSensor();
            Sensor("Temperature=25 HUM=60 OutTemp=18.2 OutHUM=70");
            // Max 30, Min 20, and mean (20+30+25)/3 = 25; the dew point from 25 °C and 60 % is
            // about 16.7.
            temper.ReadSensor();

            Assert.Equal(25, TEMPer.vsensor.Temperature);
            Assert.Equal(60, TEMPer.vsensor.HUM);
            Assert.Equal(18.2, TEMPer.vsensor.OutTemp);
            Assert.Equal(70, TEMPer.vsensor.OutHUM);
            Assert.Equal(30, TEMPer.vsensor.TempMax);
            Assert.Equal(20, TEMPer.vsensor.TempMin);
            Assert.Equal(25, TEMPer.vsensor.TempAvg);
            Assert.Equal(16.7, TEMPer.vsensor.Dew, 1);
            Assert.False(string.IsNullOrEmpty(TEMPer.vsensor.Time));
        }

        [Fact]
        public void ProbesAndStateComeThrough()
        {
            Sensor("state=9 D1=41.5,40,-5 D3=12,35,0");
            temper.ReadSensor();
            Assert.Equal(9, RDingHelp.state);
            Assert.True(PubMethod.isVersionFlag);
            // D2 is absent, so there are only two probes, in D1-to-D3 order.
            Assert.Collection(PubMethod.dev.Sensors,
                d1 => { Assert.Equal("D1", d1.Index); Assert.Equal("41.5", d1.Data); Assert.Equal(40, d1.Upper); Assert.Equal(-5, d1.Lower); },
                d3 => { Assert.Equal("D3", d3.Index); Assert.Equal(35, d3.Upper); });

            // A report without probes empties the list and clears isVersionFlag.
            Sensor("state=3 Temperature=21");
            temper.ReadSensor();
            Assert.Equal(3, RDingHelp.state);
            Assert.False(PubMethod.isVersionFlag);
            Assert.Empty(PubMethod.dev.Sensors);
        }
    }
}
