/*
 * Holds the application's shared state: the open DataFile, its file name, user settings and an
 * undo history whose subject is this object. SaveHistory records a memento of the current DataFile
 * and then notifies listeners, and a changed FileName raises FileNameChanged carrying only the
 * file's name part.
 */
using System;
using System.IO;

using BRIRETO.Common.Utils;

namespace BRIRETO.Common.Objects
{
	public class AppGlobals : IDataFileOwner
	{
		#region Members
		private DataFile _DataFile;
		private string _FileName;

		private GFUserSettings _UserSettings;
        private BRIRETO.Common.GenericUndoRedo.UndoRedoHistory<IDataFileOwner> _History;
		#endregion

        #region Events
        public event System.EventHandler<GenericEventArgs<string>> FileNameChanged;

        public event System.EventHandler UndoRedoHistoryChanged;
        #endregion

		public AppGlobals()
		{
			_DataFile = new DataFile();
			_FileName = string.Empty;
            // The capacity of 4 is passed to both the undo stack and the redo stack of the
            // history.
            _History = new BRIRETO.Common.GenericUndoRedo.UndoRedoHistory<IDataFileOwner>(this, 4);
		}
		
		#region Public Properties

        public BRIRETO.Common.GenericUndoRedo.UndoRedoHistory<IDataFileOwner> History
        {
            get { return _History; }
            set { _History = value; }
        }

		public DataFile DataFile
		{
			get { return _DataFile; }
			set { _DataFile = value; }
		}

		public string FileName
		{
			get { return _FileName; }
			set { 
				bool isRaiseFileNameChanged = false;
				// The event fires only when the value differs, so setting the same name again
				// raises nothing.
				if ( !_FileName.Equals ( value ) ) isRaiseFileNameChanged = true;
				_FileName = value; 
				if ( isRaiseFileNameChanged ) OnFileNameChanged ();
			}
		}

		public GFUserSettings UserSettings
		{
			get { return _UserSettings; }
			set { _UserSettings = value; }
		}
		#endregion

		#region Private Methods
		private void OnFileNameChanged ()
		{
			if ( FileNameChanged != null )
			{
				string newTitle = string.Empty;

				if ( ! string.IsNullOrEmpty ( _FileName ) )
				{
					// FileInfo.Name drops the directory, so a path ending in "\home.dat" gives
					// "home.dat"; an empty file name gives an empty title.
					FileInfo fi = new FileInfo ( _FileName );
					newTitle = fi.Name;
				}

				GenericEventArgs<string> args = new GenericEventArgs<string> ( newTitle );
				FileNameChanged ( this, args );
			}
		}
		#endregion

        #region Public Methods
        public void SaveHistory(string actionName)
        {
            // Do throws InvalidOperationException while an undo or redo is running, and it clears
            // the redo stack, so any pending redo is lost.
            History.Do(new DataFileMemento(this.DataFile, actionName));
            if (UndoRedoHistoryChanged != null)
                UndoRedoHistoryChanged(this, new System.EventArgs());
        }
        #endregion
    }
}
