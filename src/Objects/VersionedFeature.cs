namespace Common.Licensing.Objects
{
    using System;

    /// <summary>
    /// A feature together with the licence version that is requested for it.
    /// </summary>
    public struct VersionedFeature
    {
        public Feature Feature { get; }

        public Version Version { get; }

        public VersionedFeature(Feature feature, Version version)
        {
            Feature = feature;
            Version = version;
        }
    }
}
