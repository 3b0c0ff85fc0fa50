namespace JALTANIA.Lib.Yepp {
    /// <summary>
    /// Provides entries of native enumeration.
    /// </summary>
    internal enum YeppEnum : uint {
        /// <summary>
        /// Status.
        /// </summary>
        Status = 0,
        /// <summary>
        /// CPU architecture.
        /// </summary>
        CpuArchitecture = 1,
        /// <summary>
        /// CPU vendor.
        /// </summary>
        CpuVendor = 2,
        /// <summary>
        /// CPU microarchitecture.
        /// </summary>
        CpuMicroarchitecture = 3,
        /// <summary>
        /// CPU brief name.
        /// </summary>
        CpuBriefName = 4,
        /// <summary>
        /// CPU full name.
        /// </summary>
        CpuFullName = 5,

        /// <summary>
        /// Generic ISA feature.
        /// </summary>
        GenericIsaFeature = 0x100,
        /// <summary>
        /// Generic SIMD feature.
        /// </summary>
        GenericSimdFeature = 0x200,
        /// <summary>
        /// Generic system feature.
        /// </summary>
        GenericSystemFeature = 0x300,

        /// <summary>
        /// X86 ISA feature.
        /// </summary>
        X86IsaFeature = 0x101,
        /// <summary>
        /// X86 SIMD feature.
        /// </summary>
        X86SimdFeature = 0x201,
        /// <summary>
        /// X86 system feature.
        /// </summary>
        X86SystemFeature = 0x301,

        // arm
        /// <summary>
        /// ARM ISA feature.
        /// </summary>
        ARMIsaFeature = 0x102,
        /// <summary>
        /// ARM SIMD feature.
        /// </summary>
        ARMSimdFeature = 0x202,
        /// <summary>
        /// ARM system feature.
        /// </summary>
        ARMSystemFeature = 0x302,

        // mips
        /// <summary>
        /// MIPs ISA feature.
        /// </summary>
        MIPSIsaFeature = 0x103,
        /// <summary>
        /// MIPs SIMD feature.
        /// </summary>
        MIPSSimdFeature = 0x203,
        /// <summary>
        /// MIPs system feature.
        /// </summary>
        MIPSSystemFeature = 0x303,

        // ppc
        /// <summary>
        /// PowerPC ISA feature.
        /// </summary>
        PowerPCIsaFeature = 0x104,
        /// <summary>
        /// PowerPC SIMD feature.
        /// </summary>
        PowerPCSimdFeature = 0x204,
        /// <summary>
        /// PowerPC system feature.
        /// </summary>
        PowerPCSystemFeature = 0x304,

        // ia64
        /// <summary>
        /// IA64 ISA feature.
        /// </summary>
        IA64IsaFeature = 0x105,
        /// <summary>
        /// IA64 SIMD feature.
        /// </summary>
        IA64SimdFeature = 0x205,
        /// <summary>
        /// IA64 system feature.
        /// </summary>
        IA64SystemFeature = 0x305,

        // sparc
        /// <summary>
        /// SPARC ISA feature.
        /// </summary>
        SPARCIsaFeature = 0x106,
        /// <summary>
        /// SPARC SIMD feature.
        /// </summary>
        SPARCSimdFeature = 0x206,
        /// <summary>
        /// SPARC system feature.
        /// </summary>
        SPARCSystemFeature = 0x306
    }

    /// <summary>
    /// Status codes that the native functions return.
    /// </summary>
    public enum YeppStatus : int {
        Ok = 0,
        NullPointer = 1,
        MisalignedPointer = 2,
        InvalidArgument = 3,
        InvalidData = 4,
        InvalidState = 5,
        UnsupportedHardware = 6,
        UnsupportedSoftware = 7,
        InsufficientBuffer = 8,
        OutOfMemory = 9,
        SystemError = 10
    }
}
