/*
 * Holds a processor's type code and speed as a hardware inventory record and renders them after
 * the inherited base text. A static table turns a type code into a readable processor family name.
 * The record stores only the number; ToString prints the raw code, so turning it into a name is
 * left to whoever reads ProcessorTypeDictionary. The table is built once for the type and is
 * shared by every instance and caller.
 */
using System;
using System.Collections.Generic;
using Torritix.CommonFramework.Data;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory
{
    /// <summary>
    /// Adds two integer fields to HwInfo and keeps no other per-instance state. The lookup table
    /// belongs to the type, not to any one record.
    /// </summary>
    public class ProcessorInfo : HwInfo
    {
        #region Properties
        /// <summary>
        /// A code meant for lookup in ProcessorTypeDictionary. Nothing checks it on set, so a value
        /// with no entry, such as 0 or 22, can be stored and simply prints as a number.
        /// </summary>
        public int ProcessorType { get; set; }
        /// <summary>
        /// Stored and printed exactly as given. This class attaches no unit to it and applies no
        /// conversion.
        /// </summary>
        public int ProcessorSpeed { get; set; }
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Starts from base.ToString() rather than opening its own record, appends both fields and
        /// closes with CLASS_END. Whatever HwInfo writes becomes the front of this record.
        /// </summary>
        override public string ToString()
        {
            // Example: with ProcessorType 198 the output shows processorType: 198, not the name
            // stored under 198 in the table below.
            return base.ToString() +
                Log.STR_DELIM + "processorType: " + ProcessorType +
                Log.STR_DELIM + "processorSpeed: " + ProcessorSpeed +
                Log.CLASS_END;
        }

        #endregion Public Methods

        #region Processor Type Dictionary
        /// <summary>
        /// Maps a processor type code to a display name. Keys rise from 1 to 500 with gaps; for
        /// example 22, 23, 89 to 95 and 190 are absent. Reading a missing key with the indexer
        /// throws KeyNotFoundException, while TryGetValue returns false. Keys must stay distinct: a
        /// repeated key makes Add throw ArgumentException while the type initializes, which
        /// surfaces as TypeInitializationException when the table is first reached. Names mix the ®
        /// and ™ signs with spelled (R) and (TM), as at 45 to 47, so exact string matches must use
        /// each entry's own form.
        /// </summary>
        public static Dictionary<int, string> ProcessorTypeDictionary = new Dictionary<int, string>()
        {
            { 1,"Other" },
            { 2,"Unknown"},
            { 3,"8086"},
            { 4,"80286"},
            { 5,"Intel386™ processor"},
            { 6,"Intel486™ processor"},
            { 7,"8087"},
            { 8,"80287"},
            { 9,"80387"},
            { 10,"80487"},
            { 11,"Intel® Pentium® processor"},
            { 12,"Pentium® Pro processor"},
            { 13,"Pentium® II processor"},
            { 14,"Pentium® processor with MMX™ technology"},
            { 15,"Intel® Celeron® processor"},
            { 16,"Pentium® II Xeon™ processor"},
            { 17,"Pentium® III processor"},
            { 18,"M1 Family"},
            { 19,"M2 Family"},
            { 20,"Intel® Celeron® M processor"},
            { 21,"Intel® Pentium® 4 HT processor"},
            { 24,"AMD Duron™ Processor Family"},
            { 25,"K5 Family"},
            { 26,"K6 Family"},
            { 27,"K6-2"},
            { 28,"K6-3"},
            { 29,"AMD Athlon™ Processor Family"},
            { 30,"AMD29000 Family"},
            { 31,"K6-2+"},
            { 32,"Power PC Family"},
            { 33,"Power PC 601"},
            { 34,"Power PC 603"},
            { 35,"Power PC 603+"},
            { 36,"Power PC 604"},
            { 37,"Power PC 620"},
            { 38,"Power PC X704"},
            { 39,"Power PC 750"},
            { 40,"Intel® Core™ Duo processor"},
            { 41,"Intel® Core™ Duo mobile processor"},
            { 42,"Intel® Core™ Solo mobile processor"},
            { 43,"Intel® Atom™ processor"},
            { 44,"Intel® Core™ M processor"},
            { 45,"Intel(R) Core(TM) m3 processor"},
            { 46,"Intel(R) Core(TM) m5 processor"},
            { 47,"Intel(R) Core(TM) m7 processor"},
            { 48,"Alpha Family"},
            { 49,"Alpha 21064"},
            { 50,"Alpha 21066"},
            { 51,"Alpha 21164"},
            { 52,"Alpha 21164PC"},
            { 53,"Alpha 21164a"},
            { 54,"Alpha 21264"},
            { 55,"Alpha 21364"},
            { 56,"AMD Turion™ II Ultra Dual-Core Mobile M Processor Family"},
            { 57,"AMD Turion™ II Dual-Core Mobile M Processor Family"},
            { 58,"AMD Athlon™ II Dual-Core M Processor Family"},
            { 59,"AMD Opteron™ 6100 Series Processor"},
            { 60,"AMD Opteron™ 4100 Series Processor"},
            { 61,"AMD Opteron™ 6200 Series Processor"},
            { 62,"AMD Opteron™ 4200 Series Processor"},
            { 63,"AMD FX™ Series Processor"},
            { 64,"MIPS Family"},
            { 65,"MIPS R4000"},
            { 66,"MIPS R4200"},
            { 67,"MIPS R4400"},
            { 68,"MIPS R4600"},
            { 69,"MIPS R10000"},
            { 70,"AMD C-Series Processor"},
            { 71,"AMD E-Series Processor"},
            { 72,"AMD A-Series Processor"},
            { 73,"AMD G-Series Processor"},
            { 74,"AMD Z-Series Processor"},
            { 75,"AMD R-Series Processor"},
            { 76,"AMD Opteron™ 4300 Series Processor"},
            { 77,"AMD Opteron™ 6300 Series Processor"},
            { 78,"AMD Opteron™ 3300 Series Processor"},
            { 79,"AMD FirePro™ Series Processor"},
            { 80,"SPARC Family"},
            { 81,"SuperSPARC"},
            { 82,"microSPARC II"},
            { 83,"microSPARC IIep"},
            { 84,"UltraSPARC"},
            { 85,"UltraSPARC II"},
            { 86,"UltraSPARC IIi"},
            { 87,"UltraSPARC III"},
            { 88,"UltraSPARC IIIi"},
            { 96,"68040 Family"},
            { 97,"68xxx"},
            { 98,"68000"},
            { 99,"68010"},
            { 100,"68020"},
            { 101,"68030"},
            { 102,"AMD Athlon(TM) X4 Quad-Core Processor Family"},
            { 103,"AMD Opteron(TM) X1000 Series Processor"},
            { 104,"AMD Opteron(TM) X2000 Series APU"},
            { 105,"AMD Opteron(TM) A-Series Processor"},
            { 106,"AMD Opteron(TM) X3000 Series APU"},
            { 107,"AMD Zen Processor Family"},
            { 112,"Hobbit Family"},
            { 120,"Crusoe™ TM5000 Family"},
            { 121,"Crusoe™ TM3000 Family"},
            { 122,"Efficeon™ TM8000 Family"},
            { 128,"Weitek"},
            { 130,"Itanium™ Processor"},
            { 131,"AMD Athlon™ 64 Processor Family"},
            { 132,"AMD Opteron™ Processor Family"},
            { 133,"AMD Sempron™ Processor Family"},
            { 134,"AMD Turion™ 64 Mobile Technology"},
            { 135,"Dual-Core AMD Opteron™ Processor Family"},
            { 136,"AMD Athlon™ 64 X2 Dual-Core Processor Family"},
            { 137,"AMD Turion™ 64 X2 Mobile Technology"},
            { 138,"Quad-Core AMD Opteron™ Processor Family"},
            { 139,"Third-Generation AMD Opteron™ Processor Family"},
            { 140,"AMD Phenom™ FX Quad-Core Processor Family"},
            { 141,"AMD Phenom™ X4 Quad-Core Processor Family"},
            { 142,"AMD Phenom™ X2 Dual-Core Processor Family"},
            { 143,"AMD Athlon™ X2 Dual-Core Processor Family"},
            { 144,"PA-RISC Family"},
            { 145,"PA-RISC 8500"},
            { 146,"PA-RISC 8000"},
            { 147,"PA-RISC 7300LC"},
            { 148,"PA-RISC 7200"},
            { 149,"PA-RISC 7100LC"},
            { 150,"PA-RISC 7100"},
            { 160,"V30 Family"},
            { 161,"Quad-Core Intel® Xeon® processor 3200 Series"},
            { 162,"Dual-Core Intel® Xeon® processor 3000 Series"},
            { 163,"Quad-Core Intel® Xeon® processor 5300 Series"},
            { 164,"Dual-Core Intel® Xeon® processor 5100 Series"},
            { 165,"Dual-Core Intel® Xeon® processor 5000 Series"},
            { 166,"Dual-Core Intel® Xeon® processor LV"},
            { 167,"Dual-Core Intel® Xeon® processor ULV"},
            { 168,"Dual-Core Intel® Xeon® processor 7100 Series"},
            { 169,"Quad-Core Intel® Xeon® processor 5400 Series"},
            { 170,"Quad-Core Intel® Xeon® processor"},
            { 171,"Dual-Core Intel® Xeon® processor 5200 Series"},
            { 172,"Dual-Core Intel® Xeon® processor 7200 Series"},
            { 173,"Quad-Core Intel® Xeon® processor 7300 Series"},
            { 174,"Quad-Core Intel® Xeon® processor 7400 Series"},
            { 175,"Multi-Core Intel® Xeon® processor 7400 Series"},
            { 176,"Pentium® III Xeon™ processor"},
            { 177,"Pentium® III Processor with Intel® SpeedStep™ Technology"},
            { 178,"Pentium® 4 Processor"},
            { 179,"Intel® Xeon® processor"},
            { 180,"AS400 Family"},
            { 181,"Intel® Xeon™ processor MP"},
            { 182,"AMD Athlon™ XP Processor Family"},
            { 183,"AMD Athlon™ MP Processor Family"},
            { 184,"Intel® Itanium® 2 processor"},
            { 185,"Intel® Pentium® M processor"},
            { 186,"Intel® Celeron® D processor"},
            { 187,"Intel® Pentium® D processor"},
            { 188,"Intel® Pentium® Processor Extreme Edition"},
            { 189,"Intel® Core™ Solo Processor"},
            { 191,"Intel® Core™ 2 Duo Processor"},
            { 192,"Intel® Core™ 2 Solo processor"},
            { 193,"Intel® Core™ 2 Extreme processor"},
            { 194,"Intel® Core™ 2 Quad processor"},
            { 195,"Intel® Core™ 2 Extreme mobile processor"},
            { 196,"Intel® Core™ 2 Duo mobile processor"},
            { 197,"Intel® Core™ 2 Solo mobile processor"},
            { 198,"Intel® Core™ i7 processor"},
            { 199,"Dual-Core Intel® Celeron® Processor"},
            { 200,"IBM390 Family"},
            { 201,"G4"},
            { 202,"G5"},
            { 203,"ESA/390 G6"},
            { 204,"z/Architecture base"},
            { 205,"Intel® Core™ i5 processor"},
            { 206,"Intel® Core™ i3 processor"},
            { 207,"Intel® Core™ i9 processor"},
            { 210,"VIA C7™-M Processor Family"},
            { 211,"VIA C7™-D Processor Family"},
            { 212,"VIA C7™ Processor Family"},
            { 213,"VIA Eden™ Processor Family"},
            { 214,"Multi-Core Intel® Xeon® processor"},
            { 215,"Dual-Core Intel® Xeon® processor 3xxx Series"},
            { 216,"Quad-Core Intel® Xeon® processor 3xxx Series"},
            { 217,"VIA Nano™ Processor Family"},
            { 218,"Dual-Core Intel® Xeon® processor 5xxx Series"},
            { 219,"Quad-Core Intel® Xeon® processor 5xxx Series"},
            { 221,"Dual-Core Intel® Xeon® processor 7xxx Series"},
            { 222,"Quad-Core Intel® Xeon® processor 7xxx Series"},
            { 223,"Multi-Core Intel® Xeon® processor 7xxx Series"},
            { 224,"Multi-Core Intel® Xeon® processor 3400 Series"},
            { 228,"AMD Opteron™ 3000 Series Processor"},
            { 229,"AMD Sempron™ II Processor"},
            { 230,"Embedded AMD Opteron™ Quad-Core Processor Family"},
            { 231,"AMD Phenom™ Triple-Core Processor Family"},
            { 232,"AMD Turion™ Ultra Dual-Core Mobile Processor Family"},
            { 233,"AMD Turion™ Dual-Core Mobile Processor Family"},
            { 234,"AMD Athlon™ Dual-Core Processor Family"},
            { 235,"AMD Sempron™ SI Processor Family"},
            { 236,"AMD Phenom™ II Processor Family"},
            { 237,"AMD Athlon™ II Processor Family"},
            { 238,"Six-Core AMD Opteron™ Processor Family"},
            { 239,"AMD Sempron™ M Processor Family"},
            { 250,"i860"},
            { 251,"i960"},
            { 260,"SH-3"},
            { 261,"SH-4"},
            { 280,"ARM"},
            { 281,"StrongARM"},
            { 300,"6x86"},
            { 301,"MediaGX"},
            { 302,"MII"},
            { 320,"WinChip"},
            { 350,"DSP"},
            { 500,"Video Processor"}
        };
        #endregion
    }
}
