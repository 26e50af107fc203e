using System.Windows.Forms;

namespace MyVoiceConfTest
{
    // A ListView that paints double-buffered, so the attendee list does not flicker on updates.
    public class ListViewDoubleBuffered : ListView
    {
        public ListViewDoubleBuffered()
        {
            DoubleBuffered = true;
        }
    }
}
