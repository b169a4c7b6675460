/*
 * Shows the wait cursor while an instance lives. The constructor saves the current cursor and
 * switches to the wait cursor, and Dispose puts the saved cursor back, so it is meant for a using
 * block.
 */
using System;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Classes
{
  public class WaitCursor : IDisposable
  {
    private readonly bool prevState;
    private readonly Cursor prevCursor;

    public WaitCursor()
    {
      prevState = Application.UseWaitCursor;
      prevCursor = Cursor.Current;

      Cursor.Current = Cursors.WaitCursor;
    }

    public void Dispose()
    {
      Cursor.Current = prevCursor;
    }
  }
}
