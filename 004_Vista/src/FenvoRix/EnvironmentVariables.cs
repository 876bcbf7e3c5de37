/*
 * Provides one shared settings object for each of two environment kinds, each holding a kind tag,
 * a fixed seven-byte UDP header and an image folder path. FromEnvironment maps an EnvironmentType
 * to the Cricket or Spyder property, and each property builds its object on first read and hands
 * back that same object afterwards.
 */
using System;
using System.Runtime.Serialization.Json;

namespace FenvoRix
{
    [Serializable]
    public class EnvironmentVariables
    {
        /// <summary>
        /// Cached instances behind the Cricket and Spyder properties; each stays null until its
        /// property is first read.
        /// </summary>
        static EnvironmentVariables cricket;
        static EnvironmentVariables spyder;

        public byte[] UdpHeader
        {
            get;
            private set;
        }

        public EnvironmentType Type
        {
            get;
            private set;
        }

        public string ImageFolder
        {
            get;
            private set;
        }

        /// <summary>
        /// Private so the two static properties are the only places an instance is built.
        /// </summary>
        private EnvironmentVariables(){}

        /// <summary>
        /// Any enum value other than Cricket or Spyder, including an undefined cast integer, throws
        /// NotSupportedException.
        /// </summary>
        public static EnvironmentVariables FromEnvironment(EnvironmentType type)
        {
            switch (type)
            {
                case EnvironmentType.Cricket:
                    return Cricket;

                case EnvironmentType.Spyder:
                    return Spyder;

                default:
                    throw new System.NotSupportedException("Specified environment type is not supported, or is invalid");
            }
        }

        public static EnvironmentVariables Cricket
        {
            get
            {
                // Later reads return this same object, so every caller shares one instance and one
                // UdpHeader array.
                if (cricket == null)
                {

                    cricket = new EnvironmentVariables
                    {
                        Type = EnvironmentType.Cricket,
                        UdpHeader = new byte[]
                                { 0x63, 0x72, 0x69, 0x63, 0x6B, 0x65, 0x74 },
                        ImageFolder = @"C:\Cricket\Images"
                    };
                }

                return cricket;
            }
        }

        public static EnvironmentVariables Spyder
        {
            get
            {
                if (spyder == null)
                {
                    spyder = new EnvironmentVariables
                    {
                        Type = EnvironmentType.Spyder,
                        UdpHeader = new byte[]{0x73, 0x70, 0x79, 0x64, 0x65, 0x72, 0x00},
                        ImageFolder = @"c:\Spyder\Images"
                    };
                }

                return spyder;
            }

        }

    }
}
