using System;
using Microsoft.Win32;
using System.Management;
using HidSharp;

namespace WcfServiceLibraryBackLED
{
    public class DeviceInfo
    {
        /// <summary>
        /// Tries the default registry view, then the 64-bit view, then WMI Win32_ComputerSystem. A
        /// 32-bit process reading the default view can be redirected away from the key. Any
        /// failure, including a missing key or value, falls through to the next source. Returns an
        /// empty string when WMI yields no instances.
        /// </summary>
        private static string ModelName()
        {
            string s = "";
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\OEMInformation");
                s += rk.GetValue("Model").ToString();
            }
            catch (Exception ex)
            {
                try
                {
                    using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                    using (RegistryKey rk = baseKey.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\OEMInformation"))
                    {
                        s += rk.GetValue("Model").ToString();
                    }

                }
                catch (Exception ex2)
                {
                    ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                    ManagementObjectCollection moc = mc.GetInstances();

                    if (moc.Count != 0)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            s += mo["Model"].ToString();
                            break;
                        }
                    }
                }
            }

            return s;
        }

        public enum PositionHey
        {
            DG_0 = 0,
            DG_90 = 1,
            DG_180 = 2,
            DG_270 = 3
        }

        /// <summary>
        /// Only the exact upper-cased model names listed start at 90 degrees. Any other name,
        /// including an unreadable one, gives 0.
        /// </summary>
        public static PositionHey getInitialPositionHey()
        {
            PositionHey positionHey = PositionHey.DG_0;

            string name = ModelName().ToUpper();

            switch (name)
            {
                case "M8 SERIES":
                    positionHey = PositionHey.DG_90;
                    break;
                case "VEXIA PORTABLET STRONGER":
                case "SERVICOM EDUTAB 10":
                case "VEXIA PORTABLET STRONGER V2":
                    positionHey = PositionHey.DG_90;
                    break;
                case "YUKO":
                    positionHey = PositionHey.DG_90;
                    break;
                default:
                    positionHey = PositionHey.DG_0;
                    break;
            }

            return positionHey;
        }
    }
}
