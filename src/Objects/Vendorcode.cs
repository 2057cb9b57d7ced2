/*
 * Mirrors native vendor code records for interop. As C# structs they use sequential layout, so
 * field order fixes the native layout. Each ByValArray field is embedded inline with its fixed
 * SizeConst length, and Vendorcode embeds MaxSigns VendorcodePubKeyInfo records.
 */
namespace Common.Licensing.Objects
{
    using System.Runtime.InteropServices;

    internal struct Vendorcode
    {
        private const int MaxBehVer = 4;
        private const int MaxSigns = 4;
        public short Type;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)] public uint[] Data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public uint[] Keys; 
        public short FlexNetVersion;
        public short FlexNetRevision;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)] public byte[] FlexNetPatch;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] public byte[] BehaviorVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)] public uint[] TrlKeys;
        public int Signs;
        public int Strength;
        public int SignLevel;
        /// <summary>
        /// Four VendorcodePubKeyInfo records are laid out inline, one for each MaxSigns slot.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxSigns)] public VendorcodePubKeyInfo[] PubKeyInfo;
    }

    internal struct VendorcodePubKeyInfo
    {
        private const int PubKeys = 3;

        private const int MaxPubKeySize = 40;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = PubKeys)] public int[] PubKeySize;

        /// <summary>
        /// PubKeys times MaxPubKeySize, 3 × 40, gives 120 inline bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = PubKeys * MaxPubKeySize)] public byte[] Pubkey;
        public int PubKeyFunctionPtr;
        public int Strength;
        public int SignLevel;
    }
}
