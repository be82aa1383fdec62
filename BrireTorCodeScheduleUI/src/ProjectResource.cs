/*
 * Embedded bullet images. Each one is loaded from the assembly's manifest resources on first use
 * and then cached in a static field, so later reads give back the same Bitmap.
 */
using System.Drawing;

namespace BrireTor.CodeSchedule.UI
{
    /// <summary>
    /// The images embedded in the program.
    /// </summary>
    internal class ProjectResource
    {
        private static Bitmap m_oBulletGreen;
        private static Bitmap m_oBulletYellow;

        internal static Bitmap bullet_green
        {
            get
            {
                if (m_oBulletGreen == null)
                {
                    m_oBulletGreen = GetImage("bullet_green.png");
                }
                return m_oBulletGreen;
            }
        }

        internal static Bitmap bullet_yellow
        {
            get
            {
                if (m_oBulletYellow == null)
                {
                    m_oBulletYellow = GetImage("bullet_yellow.png");
                }
                return m_oBulletYellow;
            }
        }

        private static Bitmap GetImage(string Name)
        {
            // The name must match the manifest resource name exactly; if it does not, the stream
            // is null and creating the Bitmap throws.
            return new Bitmap(typeof(ProjectResource).Assembly.GetManifestResourceStream(Name));
        }
    }
}
