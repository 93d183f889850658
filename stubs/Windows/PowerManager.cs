// Stand-in for Windows.System.Power.PowerManager, which does not run under Mono: reads the first
// battery in Linux's power-supply class folder in sysfs, or in the folder that the environment
// variable POWER_SUPPLY_DIR names.
using System;
using System.IO;
using System.Linq;

namespace Windows.System.Power
{
    public enum BatteryStatus
    {
        NotPresent = 0,
        Discharging = 1,
        Idle = 2,
        Charging = 3
    }

    /// <summary>
    /// Windows' PowerManager raises BatteryStatusChanged, RemainingChargePercentChanged and
    /// RemainingDischargeTimeChanged, but this stub has no events. Each property here reads the
    /// files again on every get.
    /// </summary>
    public static class PowerManager
    {
        public static BatteryStatus BatteryStatus
        {
            get
            {
                string battery = FindBattery();
                if (battery == null)
                {
                    return BatteryStatus.NotPresent;
                }

                switch (Read(battery, "status"))
                {
                    case "Discharging":
                        return BatteryStatus.Discharging;
                    case "Charging":
                        return BatteryStatus.Charging;
                    default:
                        return BatteryStatus.Idle;
                }
            }
        }

        public static int RemainingChargePercent
        {
            get
            {
                string battery = FindBattery();
                return battery == null ? 0 : int.Parse(Read(battery, "capacity"));
            }
        }

        /// <summary>
        /// Zero unless the battery is discharging and reports its energy and power (or charge and
        /// current).
        /// </summary>
        public static TimeSpan RemainingDischargeTime
        {
            get
            {
                string battery = FindBattery();
                if (battery == null || Read(battery, "status") != "Discharging")
                {
                    return TimeSpan.Zero;
                }

                double hours = Ratio(battery, "energy_now", "power_now") ?? Ratio(battery, "charge_now", "current_now") ?? 0;
                return TimeSpan.FromHours(hours);
            }
        }

        private static double? Ratio(string battery, string amountFile, string rateFile)
        {
            string amount = Read(battery, amountFile);
            string rate = Read(battery, rateFile);
            if (amount == null || rate == null || rate == "0")
            {
                return null;
            }

            return double.Parse(amount) / double.Parse(rate);
        }

        private static string FindBattery()
        {
            string root = Environment.GetEnvironmentVariable("POWER_SUPPLY_DIR") ?? "/sys/class/power_supply";
            if (!Directory.Exists(root))
            {
                return null;
            }

            return Directory.GetDirectories(root).OrderBy(d => d, StringComparer.Ordinal)
                .FirstOrDefault(d => Read(d, "type") == "Battery");
        }

        private static string Read(string dir, string name)
        {
            string path = Path.Combine(dir, name);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }
    }
}
