using System.IO;

namespace UniPlug
{
    /// <summary>
    /// Memory shared with the native side through a temporary file. The file is held open while the
    /// app runs; Suspend releases it while the app is in the background and Resume opens it again.
    /// </summary>
    public class CBaseSharedMemory
    {
        private string m_path;
        private FileStream m_file = null;

        public CBaseSharedMemory(string temporaryFileName)
        {
            m_path = Path.Combine(Path.GetTempPath(), temporaryFileName);
            Resume();
        }

        public void Suspend()
        {
            if (m_file != null)
            {
                m_file.Dispose();
                m_file = null;
            }
        }

        public void Resume()
        {
            if (m_file == null)
            {
                m_file = new FileStream(m_path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            }
        }
    }
}
