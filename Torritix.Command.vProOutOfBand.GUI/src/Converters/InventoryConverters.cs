/*
 * Turns hardware inventory values into display text for WPF data bindings. It covers network link
 * technologies, CPU types, and lists of strings or integers. The two enum converters accept either
 * one value or an IEnumerable of values; each element goes through a private per-value overload
 * and the results are joined with Environment.NewLine, so a collection shows one entry per line.
 * Text comes from localized resources via App.LoadResource, from a static CPU name table, or from
 * an unknown-hardware format string filled with the raw numeric value. A null input or a value of
 * an unrecognized type gives an empty string, and every ConvertBack throws, so all conversions run
 * one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    #region Value Converters

    /// <summary>
    /// The ValueConversion attribute tells WPF tooling the source and target types. Convert also
    /// accepts sequences of NetworkLinkTech, which the attribute does not show.
    /// </summary>
    [ValueConversion(typeof(NetworkLinkTech), typeof(string))]
    public class NetworkLinkTechToStringConverter : IValueConverter
    {

        /// <summary>
        /// Called by the binding engine. It returns a string for a single NetworkLinkTech or for an
        /// IEnumerable&lt;NetworkLinkTech&gt;. Any other input type, and null, gives an empty
        /// string; targetType, parameter and culture are ignored.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays empty unless one of the branches below assigns it. That empty string is the
            // result for null and for unsupported types.
            var tempString = string.Empty;

            if (value != null)
            {
                // The sequence test comes first. A collection is not a NetworkLinkTech, so the
                // order only matters for readability, but both tests are needed to cover both
                // binding shapes.
                if (value is IEnumerable<NetworkLinkTech>)
                {
                    var techs = (IEnumerable<NetworkLinkTech>)value;
                    List<string> newList = new List<string>();

                    foreach(var item in techs)
                    {
                        // item is typed NetworkLinkTech, so overload resolution picks the private
                        // single-argument Convert rather than recursing into this four-argument
                        // method.
                        newList.Add(Convert(item));
                    }

                    // Gives one localized name per line; for Ethernet then Wifi, it is the two
                    // resource strings separated by a newline. An empty sequence joins to an empty
                    // string, not to a placeholder.
                    tempString = string.Join(Environment.NewLine, newList);
                }
                else if (value is NetworkLinkTech)
                {
                    var tech = (NetworkLinkTech)value;
                    // Boxed single values are unboxed here and handed to the same per-value
                    // mapping the sequence branch uses, so both paths produce identical text for a
                    // given member.
                    tempString = this.Convert(tech);
                }
            }

            return tempString;
        }

        /// <summary>
        /// Maps one link technology to localized text. Each named member has its own resource key,
        /// and any other numeric value falls through to the unknown-hardware format.
        /// </summary>
        private string Convert(NetworkLinkTech convert)
        {
            string tempString = string.Empty;

            // Any exception thrown while loading a resource or formatting is caught and discarded.
            // The method then returns the empty string it started with, so a failed lookup shows
            // as blank rather than stopping the binding.
            try
            {
                // Each case reads a separate resource key. To support a new enum member, add a
                // case and a matching resource; without one, the member is shown through the
                // default format with its number.
                switch (convert)
                {
                    case NetworkLinkTech.AsynchTransferMode:
                        tempString = App.LoadResource<string>("localAtm");
                        break;

                    case NetworkLinkTech.Bluetooth:
                        tempString = App.LoadResource<string>("localBluetooth");
                        break;

                    case NetworkLinkTech.Ethernet:
                        tempString = App.LoadResource<string>("localEthernet");
                        break;

                    case NetworkLinkTech.FcFiberChannel:
                        tempString = App.LoadResource<string>("localFc");
                        break;

                    case NetworkLinkTech.FddiFiberDistributedDataInterface:
                        tempString = App.LoadResource<string>("localFddi");
                        break;

                    case NetworkLinkTech.FrameRelay:
                        tempString = App.LoadResource<string>("localFrameRelay");
                        break;

                    case NetworkLinkTech.InfinibandLink:
                        tempString = App.LoadResource<string>("localIb");
                        break;

                    case NetworkLinkTech.Infrared:
                        tempString = App.LoadResource<string>("localInfrared");
                        break;

                    case NetworkLinkTech.Other:
                        tempString = App.LoadResource<string>("localOther");
                        break;

                    case NetworkLinkTech.TokenRingNetwork:
                        tempString = App.LoadResource<string>("localTokenRing");
                        break;

                    case NetworkLinkTech.Wifi:
                        tempString = App.LoadResource<string>("localWifi");
                        break;

                    default:
                        // The enum is cast to int so the unnamed value can be shown as a number. A
                        // value of 42, for example, is passed to string.Format as argument 0.
                        int techInt = (int)convert;
                        // The resource must hold a composite format string. A placeholder index
                        // above 0, or malformed braces, throws FormatException, which the catch
                        // below turns into an empty result.
                        tempString = string.Format(App.LoadResource<string>("localUnknownHardwareFormat"), techInt);
                        break;
                }
            }
            catch (Exception)
            {
            }

            return tempString;
        }

        /// <summary>
        /// Only source-to-target conversion is supported. A TwoWay or OneWayToSource binding that
        /// pushes a value back will get NotImplementedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Same input shapes and sequence joining as the link-technology converter. Most names come
    /// from a fixed table, and only a few members use localized resources.
    /// </summary>
    [ValueConversion(typeof(CpuType), typeof(string))]
    public class CpuTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Static and shared by every instance, built once when the type is first used, and only
        /// read afterwards. The collection initializer calls Add for each pair, so listing a key
        /// twice throws when the type initializes, and every conversion through this class then
        /// fails. These strings are fixed text and are not localized.
        /// </summary>
        private static Dictionary<CpuType, string> _cpuTypeStrings = new Dictionary<CpuType, string>()
        {
            {CpuType.Type83026, "8086"},
            {CpuType.Type80286, "80286"},
            {CpuType.Intel386Processor, "Intel386™ processor"},
            {CpuType.Intel486Processor, "Intel486™ processor" },
            {CpuType.Type8087, "8087"},
            {CpuType.Type80287, "80287"},
            {CpuType.Type80387, "80387"},
            {CpuType.Type80487, "80487"},
            {CpuType.IntelPentiumProcessor, "Intel® Pentium® processor"},
            {CpuType.PentiumProProcessor, "Pentium® Pro processor" },
            {CpuType.PentiumIIProcessor, "Pentium® II processor" },
            {CpuType.PentiumProcessorWithMmxTechnology, "Pentium® processor with MMX™ technology" },
            {CpuType.IntelCeleronProcessor, "Intel® Celeron® processor)" },
            {CpuType.PentiumIIXeonProcessor, "Pentium® II Xeon™ processor" },
            {CpuType.PentiumIIIProcessor, "Pentium® III processor" },
            {CpuType.M1Family, "M1 Family" },
            {CpuType.M2Family, "M2 Family" },
            {CpuType.IntelCeleronMProcessor, "Intel® Celeron® M processor" },
            {CpuType.IntelPentium4HTProcessor, "Intel® Pentium® 4 HT processor" },
            {CpuType.AmdDuronProcessorFamily, "AMD Duron™ Processor Family" },
            {CpuType.K5Family, "K5 Family" },
            {CpuType.K6Family, "K6 Family" },
            {CpuType.K62, "K6-2" },
            {CpuType.K63, "K6-3" },
            {CpuType.AmdAthlonProcessorFamily, "AMD Athlon™ Processor Family" },
            {CpuType.Amd29000Family, "AMD29000 Family" },
            {CpuType.K62Plus, "K6-2+" },
            {CpuType.PowerPCFamily, "Power PC Family" },
            {CpuType.PowerPC601, "Power PC 601" },
            {CpuType.PowerPC603, "Power PC 603" },
            {CpuType.PowerPC603Plus, "Power PC 603+" },
            {CpuType.PowerPC604, "Power PC 604" },
            {CpuType.PowerPC620, "Power PC 620" },
            {CpuType.PowerPCX704, "Power PC X704" },
            {CpuType.PowerPC750, "Power PC 750" },
            {CpuType.IntelCoreDuoProcessor, "Intel® Core™ Duo processor" },
            {CpuType.IntelCoreDuoMobileProcessor, "Intel® Core™ Duo mobile processor" },
            {CpuType.IntelCoreSoloMobileProcessor,"Intel® Core™ Solo mobile processor" },
            {CpuType.IntelAtomProcessor, "Intel® Atom™ processor" },
            {CpuType.IntelCoreMProcessor, "Intel® Core™ M processor" },
            {CpuType.IntelCorem3Processor, "Intel(R) Core(TM) m3 processor" },
            {CpuType.IntelCorem5Processor, "Intel(R) Core(TM) m5 processor" },
            {CpuType.IntelCorem7Processor,"Intel(R) Core(TM) m7 processor" },
            {CpuType.AlphaFamily, "Alpha Family" },
            {CpuType.Alpha21064, "Alpha 21064" },
            {CpuType.Alpha21066, "Alpha 21066" },
            {CpuType.Alpha21164, "Alpha 21164" },
            {CpuType.Alpha21164Pc, "Alpha 21164PC" },
            {CpuType.Alpha21164a, "Alpha 21164a" },
            {CpuType.Alpha21264, "Alpha 21264" },
            {CpuType.Alpha21364, "Alpha 21364" },
            {CpuType.AmdTurionIIUltraDualCoreMobileMProcessorFamily, "AMD Turion™ II Ultra Dual-Core Mobile M Processor Family" },
            {CpuType.AmdTurionIIDualCoreMobileMProcessorFamily, "AMD Turion™ II Dual-Core Mobile M Processor Family" },
            {CpuType.AmdAthlonIIDualCoreMProcessorFamily, "AMD Athlon™ II Dual-Core M Processor Family" },
            {CpuType.AmdOpteron6100SeriesProcessor, "AMD Opteron™ 6100 Series Processor" },
            {CpuType.AmdOpteron4100SeriesProcessor, "AMD Opteron™ 4100 Series Processor" },
            {CpuType.AmdOpteron6200SeriesProcessor, "AMD Opteron™ 6200 Series Processor" },
            {CpuType.AmdOpteron4200SeriesProcessor, "AMD Opteron™ 4200 Series Processor" },
            {CpuType.AmdFxSeriesProcessor, "AMD FX™ Series Processor" },
            {CpuType.MipsFamily, "MIPS Family" },
            {CpuType.MipsR4000, "MIPS R4000" },
            {CpuType.MipsR4200, "MIPS R4200" },
            {CpuType.MipsR4400, "MIPS R4400" },
            {CpuType.MipsR4600, "MIPS R4600" },
            {CpuType.MipsR10000, "MIPS R10000" },
            {CpuType.AmdCSeriesProcessor, "AMD C-Series Processor" },
            {CpuType.AmdESeriesProcessor, "AMD E-Series Processor" },
            {CpuType.AmdASeriesProcessor,"AMD A-Series Processor" },
            {CpuType.AmdGSeriesProcessor,"AMD G-Series Processor" },
            {CpuType.AmdZSeriesProcessor,"AMD Z-Series Processor" },
            {CpuType.AmdRSeriesProcessor, "AMD R-Series Processor" },
            {CpuType.AmdOpteron4300SeriesProcessor, "AMD Opteron™ 4300 Series Processor" },
            {CpuType.AmdOpteron6300SeriesProcessor, "AMD Opteron™ 6300 Series Processor" },
            {CpuType.AmdOpteron3300SeriesProcessor, "AMD Opteron™ 3300 Series Processor" },
            {CpuType.AmdFirePro, "AMD FirePro™ Series Processor" },
            {CpuType.SparcFamily, "SPARC Family" },
            {CpuType.SuperSparc, "SuperSPARC" },
            {CpuType.MicroSparcII, "microSPARC II" },
            {CpuType.MicroSparcIIep, "microSPARC IIep" },
            {CpuType.UltraSparc, "UltraSPARC" },
            {CpuType.UltraSparcII, "UltraSPARC II" },
            {CpuType.UltraSparcIIi, "UltraSPARC IIi" },
            {CpuType.UltraSparcIII, "UltraSPARC III" },
            {CpuType.UltraSparcIIIi, "UltraSPARC IIIi" },
            {CpuType.Family68040, "68040 Family" },
            {CpuType.Family68xxx, "68xxx" },
            {CpuType.Family68000, "68000" },
            {CpuType.Family68010,"68010" },
            {CpuType.Family68020,"68020" },
            {CpuType.Family68030,"68030" },
            {CpuType.AmdAthlonThreeForward2, "AMD Athlon(TM) X4 Quad-Core Processor Family" },
            {CpuType.AmdOpteronOneThousand, "AMD Opteron(TM) X1000 Series Processor" },
            {CpuType.AmdOpteronTwoThousand, "AMD Opteron(TM) X2000 Series Processor" },
            {CpuType.AmdOpteronThreeThousand, "AMD Opteron(TM) X3000 Series Processor"},
            {CpuType.AmdOpteronA, "AMD Opteron(TM) A-Series Processor " },
            {CpuType.ZenProcessor, "AMD Zen Processor Family"},
            {CpuType.HobbitFamily,"Hobbit Family"},
            {CpuType.CrusoeTM5000, "Crusoe™ TM5000 Family" },
            {CpuType.CrusoeTM3000, "Crusoe™ TM3000 Family" },
            {CpuType.EfficeonTM8000, "Efficeon™ TM8000 Family" },
            {CpuType.Weitek, "Weitek" },
            {CpuType.ItaniumProcessor, "Itanium™ Processor" },
            {CpuType.AmdAthlon64Processor, "AMD Athlon™ 64 Processor Family" },
            {CpuType.AmdOpteronProcessorFamily, "AMD Opteron™ Processor Family" },
            {CpuType.AmdSempronProcessorFamily, "AMD Sempron™ Processor Family" },
            {CpuType.AmdTurion64MobileTechnology, "AMD Turion™ 64 Mobile Technology" },
            {CpuType.DualCoreAMDOpteronProcessorFamily, "Dual-Core AMD Opteron™ Processor Family" },
            {CpuType.AmdAthlon64X2DualCoreProcessorFamily, "AMD Athlon™ 64 X2 Dual-Core Processor Family" },
            {CpuType.AmdTurion64X2MobileTechnology, "AMD Turion™ 64 X2 Mobile Technology" },
            {CpuType.Quad_CoreAMDOpteronProcessorFamily, "Quad-Core AMD Opteron™ Processor Family" },
            {CpuType.Third_GenerationAMDOpteronProcessorFamily, "Third-Generation AMD Opteron™ Processor Family" },
            {CpuType.AmdPhenomFxQuadCoreProcessorFamily, "AMD Phenom™ FX Quad-Core Processor Family" },
            {CpuType.AmdPhenomX4QuadCoreProcessorFamily, "AMD Phenom™ X4 Quad-Core Processor Family" },
            {CpuType.AmdPhenomX2DualCoreProcessorFamily, "AMD Phenom™ X2 Dual-Core Processor Family" },
            {CpuType.AmdAthlonX2DualCoreProcessorFamily, "AMD Athlon™ X2 Dual-Core Processor Family" },
            {CpuType.PaRiscFamily, "PA-RISC Family" },
            {CpuType.PaRisc8500, "PA-RISC 8500" },
            {CpuType.PaRisc8000, "PA-RISC 8000" },
            {CpuType.PaRisc7300LC, "PA-RISC 7300LC" },
            {CpuType.PaRisc7200, "PA-RISC 7200" },
            {CpuType.PaRisc7100LC, "PA-RISC 7100LC" },
            {CpuType.PaRisc7100, "PA-RISC 7100" },
            {CpuType.V30Family, "V30 Family" },
            {CpuType.QuadCoreIntelXeonProcessor3200Series, "Quad-Core Intel® Xeon® processor 3200 Series" },
            {CpuType.DualCoreIntelXeonProcessor3000Series, "Dual-Core Intel® Xeon® processor 3000 Series" },
            {CpuType.QuadCoreIntelXeonProcessor5300Series, "Quad-Core Intel® Xeon® processor 5300 Series" },
            {CpuType.DualCoreIntelXeonProcessor5100Series, "Dual-Core Intel® Xeon® processor 5100 Series" },
            {CpuType.DualCoreIntelXeonProcessor5000Series, "Dual-Core Intel® Xeon® processor 5000 Series" },
            {CpuType.DualCoreIntelXeonProcessorLv, "Dual-Core Intel® Xeon® processor LV" },
            {CpuType.DualCoreIntelXeonProcessorUlv, "Dual-Core Intel® Xeon® processor ULV" },
            {CpuType.DualCoreIntelXeonProcessor7100Series, "Dual-Core Intel® Xeon® processor 7100 Series" },
            {CpuType.QuadCoreIntelXeonProcessor5400Series, "Quad-Core Intel® Xeon® processor 5400 Series" },
            {CpuType.QuadCoreIntelXeonProcessor, "Quad-Core Intel® Xeon® processor" },
            {CpuType.DualCoreIntelXeonProcessor5200Series, "Dual-Core Intel® Xeon® processor 5200 Series" },
            {CpuType.DualCoreIntelXeonProcessor7200Series, "Dual-Core Intel® Xeon® processor 7200 Series" },
            {CpuType.QuadCoreIntelXeonProcessor7300Series, "Quad-Core Intel® Xeon® processor 7300 Series" },
            {CpuType.QuadCoreIntelXeonProcessor7400Series, "Quad-Core Intel® Xeon® processor 7400 Series" },
            {CpuType.MultiCoreIntelXeonProcessor7400Series, "Multi-Core Intel® Xeon® processor 7400 Series" },
            {CpuType.PentiumIiiXeonProcessor, "Pentium® III Xeon™ processor" },
            {CpuType.PentiumIiiProcessorWithIntelSpeedStepTechnology, "Pentium® III Processor with Intel® SpeedStep™ Technology" },
            {CpuType.Pentium4Processor, "Pentium® 4 Processor" },
            {CpuType.IntelXeonProcessor, "Intel® Xeon® processor" },
            {CpuType.AS400Family, "AS400 Family" },
            {CpuType.IntelXeonProcessorMP, "Intel® Xeon™ processor MP" },
            {CpuType.AmdAthlonXpProcessorFamily, "AMD Athlon™ XP Processor Family" },
            {CpuType.AmdAthlonMpProcessorFamily, "AMD Athlon™ MP Processor Family" },
            {CpuType.IntelItanium2Processor, "Intel® Itanium® 2 processor" },
            {CpuType.IntelPentiumMProcessor, "Intel® Pentium® M processor" },
            {CpuType.IntelCeleronDProcessor, "Intel® Celeron® D processor" },
            {CpuType.IntelPentiumDProcessor, "Intel® Pentium® D processor" },
            {CpuType.IntelPentiumProcessorExtremeEdition, "Intel® Pentium® Processor Extreme Edition" },
            {CpuType.IntelCoreSoloProcessor, "Intel® Core™ Solo Processor" },
            {CpuType.IntelCore2DuoProcessor, "Intel® Core™ 2 Duo Processor" },
            {CpuType.IntelCore2SoloProcessor, "Intel® Core™ 2 Solo processor" },
            {CpuType.IntelCore2ExtremeProcessor, "Intel® Core™ 2 Extreme processor" },
            {CpuType.IntelCore2QuadProcessor, "Intel® Core™ 2 Quad processor" },
            {CpuType.IntelCore2ExtremeMobileProcessor, "Intel® Core™ 2 Extreme mobile processor" },
            {CpuType.IntelCore2DuoMobileProcessor, "Intel® Core™ 2 Duo mobile processor" },
            {CpuType.IntelCore2SoloMobileProcessor, "Intel® Core™ 2 Solo mobile processor" },
            {CpuType.IntelCorei7Processor, "Intel® Core™ i7 processor" },
            {CpuType.DualCoreIntelCeleronProcessor, "Dual-Core Intel® Celeron® Processor" },
            {CpuType.IBM390Family,"IBM390 Family" },
            {CpuType.G4, "G4" },
            {CpuType.G5,"G5" },
            {CpuType.Esa390G6, "ESA/390 G6" },
            {CpuType.ZArchitectureBase,"z/Architecture base" },
            {CpuType.IntelCorei5Processor,"Intel® Core™ i5 processor" },
            {CpuType.IntelCorei3Processor,"Intel® Core™ i3 processor" },
            {CpuType.IntelCorei9Processor,"Intel® Core™ i9 processor" },
            {CpuType.ViaC7mProcessorFamily, "VIA C7™-M Processor Family"},
            {CpuType.ViaC7DProcessorFamily, "VIA C7™-D Processor Family" },
            {CpuType.ViaC7ProcessorFamily, "VIA C7™ Processor Family" },
            {CpuType.ViaEdenProcessorFamily, "VIA Eden™ Processor Family" },
            {CpuType.MultiCoreIntelXeonProcessor, "Multi-Core Intel® Xeon® processor" },
            {CpuType.DualCoreIntelXeonProcessor3xxxSeries, "Dual-Core Intel® Xeon® processor 3xxx Series" },
            {CpuType.QuadCoreIntelXeonProcessor3xxxSeries, "Quad-Core Intel® Xeon® processor 3xxx Series" },
            {CpuType.ViaNanoProcessorFamily, "VIA Nano™ Processor Family" },
            {CpuType.DualCoreIntelXeonProcessor5xxxSeries, "Dual-Core Intel® Xeon® processor 5xxx Series" },
            {CpuType.QuadCoreIntelXeonProcessor5xxxSeries, "Quad-Core Intel® Xeon® processor 5xxx Series" },
            {CpuType.DualCoreIntelXeonProcessor7xxxSeries, "Dual-Core Intel® Xeon® processor 7xxx Series" },
            {CpuType.QuadCoreIntelXeonProcessor7xxxSeries, "Quad-Core Intel® Xeon® processor 7xxx Series" },
            {CpuType.MultiCoreIntelXeonProcessor7xxxSeries, "Multi-Core Intel® Xeon® processor 7xxx Series" },
            {CpuType.MultiCoreIntelXeonProcessor3400Series, "Multi-Core Intel® Xeon® processor 3400 Series" },
            {CpuType.AmdOpteron3000SeriesProcessor, "AMD Opteron™ 3000 Series Processor" },
            {CpuType.AmdSemproniiProcessor, "AMD Sempron™ II Processor" },
            {CpuType.EmbeddedAmdOpteronQuadCoreProcessorFamily, "Embedded AMD Opteron™ Quad-Core Processor Family" },
            {CpuType.AmdPhenomTripleCoreProcessorFamily,"AMD Phenom™ Triple-Core Processor Family" },
            {CpuType.AmdTurionUltraDualCoreMobileProcessorFamily, "AMD Turion™ Ultra Dual-Core Mobile Processor Family" },
            {CpuType.AmdTurionDualCoreMobileProcessorFamily,"AMD Turion™ Dual-Core Mobile Processor Family" },
            {CpuType.AmdAthlonDualCoreProcessorFamily, "AMD Athlon™ Dual-Core Processor Family" },
            {CpuType.AmdSemproniSiProcessorFamily, "AMD Sempron™ SI Processor Family" },
            {CpuType.AmdPhenomiiProcessorFamily, "AMD Phenom™ II Processor Family" },
            {CpuType.AmdAthloniiProcessorFamily, "AMD Athlon™ II Processor Family" },
            {CpuType.SixCoreAmdOpteronProcessorFamily, "Six-Core AMD Opteron™ Processor Family" },
            {CpuType.AmdSemproniiMProcessorFamily, "AMD Sempron™ M Processor Family" },
            {CpuType.i860, "i860" },
            {CpuType.i960, "i960" },
            {CpuType.Sh3, "SH-3" },
            {CpuType.Sh4, "SH-4" },
            {CpuType.ARMv7,"ARMv7" },
            {CpuType.ARMv8, "ARMv8" },
            {CpuType.ARM, "ARM" },
            {CpuType.StrongArm, "StrongARM"},
            {CpuType.Type83026_9012, "6x86"},
            {CpuType.MediaGX, "MediaGX"},
            {CpuType.MII, "MII"},
            {CpuType.WinChip, "WinChip" },
            {CpuType.DSP,"DSP" },
            {CpuType.RiscVRV32, "RISC-V RV32" },
            {CpuType.RiscVRV64, "RISC-V RV64" },
            {CpuType.RiscVRV128, "RISC-V RV128" }
        };

        /// <summary>
        /// Accepts a single CpuType or an IEnumerable&lt;CpuType&gt;. It returns the mapped name or
        /// the names joined one per line. Null and other types give an empty string, and an empty
        /// sequence also gives an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tempString = string.Empty;

            if (value != null)
            {
                if (value is IEnumerable<CpuType>)
                {
                    var techs = (IEnumerable<CpuType>)value;
                    List<string> newList = new List<string>();

                    foreach (var item in techs)
                    {
                        // Resolves to the private CpuType overload because item is statically
                        // typed CpuType.
                        newList.Add(Convert(item));
                    }

                    // For two CPU types, the result is their two names separated by
                    // Environment.NewLine.
                    tempString = string.Join(Environment.NewLine, newList);
                }
                else if (value is CpuType)
                {
                    var tech = (CpuType)value;
                    // A single boxed value goes through the same lookup as each sequence element.
                    tempString = this.Convert(tech);
                }
            }

            return tempString;
        }

        /// <summary>
        /// Table lookup comes first; only members absent from the table reach the switch. Unlike
        /// the link-technology mapping, there is no try/catch here, so an exception from resource
        /// loading or formatting goes up to the caller.
        /// </summary>
        private string Convert(CpuType convert)
        {
            string tempString = string.Empty;


            // Other and VideoProcessor are not keys in the table, so they reach their localized
            // cases below. If either were added to the table, its fixed string would win over the
            // resource.
            if (_cpuTypeStrings.ContainsKey(convert))
            {
                tempString = _cpuTypeStrings[convert];
            }
            else
            {
                // Handles members that have localized names, plus every value the table lacks.
                switch (convert)
                {
                    case CpuType.Other:
                        tempString = App.LoadResource<string>("localOther");
                        break;

                    case CpuType.VideoProcessor:
                        tempString = App.LoadResource<string>("localVideoProcessor");
                        break;

                    default:
                        // A value with no table entry and no case, say 500, is inserted as the
                        // number 500 into the unknown-hardware format string.
                        int techInt = (int)convert;
                        tempString = string.Format(App.LoadResource<string>("localUnknownHardwareFormat"), techInt);
                        break;
                }
            }

            return tempString;
        }

        /// <summary>
        /// One-way converter; converting back always throws NotImplementedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Formats a sequence of strings or of ints as one item per line. It has no ValueConversion
    /// attribute, and any other input gives an empty string.
    /// </summary>
    public class ListToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tempString = string.Empty;
            // Loaded on every call, including null input and the int branch, where it is never
            // used. It replaces null or empty entries in string sequences.
            var emptyString = App.LoadResource<string>("localNotAvailable");

            if (value != null)
            {
                // Strings are tested before ints. Because IEnumerable<T> is covariant only for
                // reference types, a List<int> never matches this test and falls to the int
                // branch.
                if (value is IEnumerable<string>)
                {
                    var stringValues = (IEnumerable<string>)value;

                    List<string> newList = new List<string>();

                    foreach (var val in stringValues)
                    {
                        // Keeps the position of each entry. For { "A", "", null }, the list
                        // becomes "A" followed by two copies of the not-available text.
                        newList.Add(string.IsNullOrEmpty(val) ? emptyString : val);
                    }

                    // An empty input sequence shows the not-present text rather than a blank. A
                    // sequence whose entries are all null still has entries, so it shows
                    // not-available lines instead.
                    if (newList.Count == 0)
                    {
                        tempString = App.LoadResource<string>("localNotPresent");
                    }
                    else
                    {
                        // Each entry, real or substituted, becomes its own line.
                        tempString = string.Join(Environment.NewLine, newList);
                    }
                }
                else if (value is IEnumerable<int>)
                {
                    // Although named stringValues, this holds the integer sequence unchanged; the
                    // numbers are only turned into text by the join below.
                    var stringValues = (IEnumerable<int>)value;

                    // Count() walks the sequence once and string.Join walks it again. A lazily
                    // produced sequence is therefore evaluated twice, and both passes must yield
                    // the same items for the output to match the count check.
                    if (stringValues.Count() == 0)
                    {
                        // An empty integer sequence shows the same not-present text as an empty
                        // string sequence.
                        tempString = App.LoadResource<string>("localNotPresent");
                    }
                    else
                    {
                        // The generic Join calls ToString on each int. For { 1, 2, 3 } that gives
                        // three lines: 1, 2 and 3.
                        tempString = string.Join(Environment.NewLine, stringValues);
                    }
                }
            }

            // Still the empty string when value was null or neither sequence type, so the bound
            // target shows blank.
            return tempString;
        }



        /// <summary>
        /// This converter cannot parse text back into a list; any attempt throws
        /// NotImplementedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }
    #endregion
}
