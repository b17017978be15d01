/*
 * Reports the executing assembly's build number as text, reduced by a fixed offset when the build
 * is above it; the two properties differ only in the offset they use.
 */
namespace QuareRen.Utils
{
    using System;
    using System.Reflection;

    internal class BuildHelper
    {
        /// <summary>
        /// variable
        /// </summary>
        private static int m_buildNumberOffset = 5000;
        private static int m_fullBuildNumberOffset = 4000;

        public static string FullBuildNumber
        {
            get
            {
                int buildNumber = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build;
                // Subtracts only when the build is strictly above the offset; build 4250 gives
                // "250", while 4000 or less comes back unchanged.
                if (buildNumber - m_fullBuildNumberOffset > 0)
                {
                    buildNumber -= m_fullBuildNumberOffset;
                }

                return buildNumber.ToString();
            }
        }

        public static string BuildNumber
        {
            get
            {
                int buildNumber = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build;
                // Same rule with the larger offset: build 4250 stays "4250" here, but 5250 gives
                // "250".
                if (buildNumber - m_buildNumberOffset > 0) buildNumber -= m_buildNumberOffset;
                return buildNumber.ToString();
            }
        }
    }
}
