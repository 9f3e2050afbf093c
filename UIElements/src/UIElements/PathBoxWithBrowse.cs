#region Using directives

using System;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using System.IO;
using Microsoft.Win32;
#endregion

namespace UIElements {
    /// <summary>
    /// A path entry box with a history drop-down and a browse button.
    /// </summary>
    public class PathBoxWithBrowse : System.Windows.Forms.UserControl {

        #region Members

        private System.Windows.Forms.GroupBox groupBox1;
        string _registryKeyName = string.Empty; // The registry sub-key that contains the Paths value.
        string _fileFilter = @"";
        string _ofdTitle = @"";
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.ComboBox comboBoxPath;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem miResetHistory;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private Panel panel1;
        private Panel panel2;
        private Button buttonNew;
        // Events
        public event EventHandler PathChanged;

        /// <summary>
        /// The delay is 400 ms, measured from the most recent keystroke.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer(400); // Controls delay after last new char typed to start parsing
        #endregion
        #region Members

        /// <summary>
        /// Gets/Sets the RegistryKeyName property.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string RegistryKeyName {
            set {
                // Setting this before Load replaces the name-based key, because FinalConstruction
                // returns early once the key is non-empty.
                _registryKeyName = "Software" + "\\" + Application.CompanyName + "\\" + Application.ProductName + "\\" + value;
                LoadHistoryFromRegistry();
                if( comboBoxPath.Items.Count > 0 )
                    comboBoxPath.SelectedIndex = 0;
            }
        }

        public bool ShowNewButton { 
            get { 
                // The New button is shown or hidden through its docked panel, so hiding it also
                // frees its column.
                return panel2.Visible; 
            } 
            set { 
                panel2.Visible = value; 
            } 
        }

        public string NewButtonLabel { 
            get { 
                return buttonNew.Text; 
            } 
            set { 
                buttonNew.Text = value; 
            } 
        }
        /// <summary>
        /// Gets/Sets the FileFilter property.
        /// </summary>
        public string FileFilter {
            get {
                return _fileFilter;
            }
            set {
                _fileFilter = value;
            }
        }

        /// <summary>
        /// Gets/Sets the OpenFileDialogTitle property.
        /// </summary>
        public string OpenFileDialogTitle {
            get {
                return _ofdTitle;
            }
            set {
                _ofdTitle = value;
            }
        }

        /// <summary>
        /// Event fired whenever the entered path is empty or does not exist.
        /// </summary>
        public event System.EventHandler	InvalidPathSelected;

        /// <summary>
        /// Event fired when the New button is pressed.
        /// </summary>
        public event System.EventHandler	NewButtonPressed;


        #endregion
        #region Properties
        int _maxHistory = 8;	// The maximum number of items we store in the history
        /// <summary>
        /// Gets/Sets the MaxHistoryLength property.
        /// </summary>
        public int MaxHistoryLength {
            get {
                return( _maxHistory );
            }
            set {
                _maxHistory = value;
            }
        }

        public enum BrowseModeType { FILE, PATH };
        BrowseModeType _browseMode = BrowseModeType.FILE;
        /// <summary>
        /// Gets/Sets the BrowseMode property.
        /// </summary>
        public BrowseModeType BrowseMode {
            get {
                return( _browseMode );
            }
            set {
                _browseMode = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Path property.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string Path {
            get {
                return( comboBoxPath.Text );
            }
            set {
                if( value.Length > 0 ) {
                    // Path can be set before Load has run. Deriving the key first lets the value
                    // go into history under the right key.
                    FinalConstruction();
                    SaveHistoryInRegistry( value );
                }
                comboBoxPath.Text = value;
                // Change to the new path.
                _timer.Stop();
                TextChangedInUIThread();
            }
        }								
	
        public FlatStyle FlatStyle {
            get {
                return groupBox1.FlatStyle;
            }
            set {
                groupBox1.FlatStyle = value;
            }
        }
        #endregion
        #region Construction
        public PathBoxWithBrowse() {
            InitializeComponent();
            // Attach for construction stuff.
            this.Load += new EventHandler( OnLoaded );

            // Prepare to respond to the timer firing after typing stops.
            _timer.AutoReset = false;
            _timer.Elapsed += new System.Timers.ElapsedEventHandler( onTimerExpired );
        }
        #endregion
        #region Support

        // Called once, at the start, to handle stuff that really should be done in the constructor.
        private void FinalConstruction() {
            // Once a key is set, whether by RegistryKeyName or by an earlier call, it is never
            // derived again.
            if( _registryKeyName != string.Empty )
                return;

            // The key is built from the chain of control names, outermost first. For example, a
            // box named pathBox1 on form MainForm gives "MainForm\pathBox1".
            Control containerUserControl = this;
            _registryKeyName = containerUserControl.Name;
            while( ( containerUserControl = containerUserControl.Parent ) != null ) {
                _registryKeyName = containerUserControl.Name + @"\" + _registryKeyName;
            }

            if( _registryKeyName != string.Empty ) {
                _registryKeyName = "Software" + @"\" + Application.CompanyName + @"\" + Application.ProductName + @"\" + _registryKeyName;

                LoadHistoryFromRegistry();
                if( comboBoxPath.Items.Count > 0 )
                    comboBoxPath.SelectedIndex = 0;
            }
        }

        // Loads the path history from the registry.
        private void LoadHistoryFromRegistry() {
            // CreateSubKey opens the key or creates it if it is absent, so a first load leaves an
            // empty key and no Paths value. The empty default then yields no items.
            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey( _registryKeyName );
            if( regkey != null ) {
                string history = (string)regkey.GetValue( "Paths", "" );
                // Entries are separated by '|'. Typed text containing '|' is stripped in
                // TextChanged, so a typed path cannot split into two entries.
                string[] paths = history.Split( '|' );
                comboBoxPath.Items.Clear();
                for( int i = 0; i < paths.Length; i++ ) {
                    string item = paths[i].Trim();
                    if( item.Length > 0 )	// We ignore zero length strings 
                        comboBoxPath.Items.Add( item );
                }
                regkey.Close();
            }
        }

        // Saves the path history in the registry.
        // The selected path is put at the front of the list; if it is null,
        // only the items already in the list are saved.
        public void SaveHistoryInRegistry( string selectedpath ) {
            if( _registryKeyName != string.Empty ) {
                RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey( _registryKeyName );

                if( regkey != null ) {
                    string value = "";

                    // use a string for the history	
                    int count = selectedpath != null ? 1 : 0;
                    foreach( string pathitem in comboBoxPath.Items ) {
                        // Any existing copy of the selected path is dropped here and added again
                        // at the front. For example, items A, B, C with B selected are saved as
                        // "B|A|C". Items past MaxHistoryLength are not saved.
                        if( pathitem != selectedpath && count++ < _maxHistory ) {
                            value += pathitem + "|";
                        }
                    }
                    // This removes the trailing separator. With an empty list and a selected path
                    // X, the result is "X|". The empty item after the last '|' is skipped when
                    // loading.
                    if( value.Length >= 1 ) {
                        value = value.Substring( 0, value.Length - 1 );
                    }

                    // A null path comes from Reset History. With the list cleared first, this
                    // writes an empty string.
                    if( selectedpath != null )
                        value = selectedpath + "|" + value;

                    // Save the history in the registry.
                    regkey.SetValue( "Paths", value );
                    regkey.Close();
                }
            }
        }
        #endregion
        #region Clean Up
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if( components != null ) {
                    components.Dispose();
                }
                _timer.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion
        string _label = "";
        public string Label {
            get {
                return _label;
            }
            set {
                _label = value;
                groupBox1.Text = value;
            }
        }
        #region Windows Form Designer generated code
        // This is a hack to prevent the event being fired if the user types in invalid chars (because we try to fix that up) 
        bool _insidecallback = false;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.miResetHistory = new System.Windows.Forms.MenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxPath = new System.Windows.Forms.ComboBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonNew = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.ContextMenu = this.contextMenu1;
            this.groupBox1.Controls.Add(panel1);
            this.groupBox1.Controls.Add(panel2);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(0, -1);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(635, 48);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miResetHistory});
            // 
            // miResetHistory
            // 
            this.miResetHistory.Index = 0;
            this.miResetHistory.Text = "Reset History";
            this.miResetHistory.Click += new System.EventHandler(this.miResetHistory_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxPath);
            this.panel1.Controls.Add(this.buttonBrowse);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(570, 29);
            this.panel1.TabIndex = 37;
            // 
            // comboBoxPath
            // 
            this.comboBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxPath.Location = new System.Drawing.Point(4, 0);
            this.comboBoxPath.MaxDropDownItems = 30;
            this.comboBoxPath.Name = "comboBoxPath";
            this.comboBoxPath.Size = new System.Drawing.Size(497, 21);
            this.comboBoxPath.TabIndex = 35;
            this.comboBoxPath.DropDown += new System.EventHandler(this.ComboBoxPath_DropDown);
            this.comboBoxPath.SelectedIndexChanged += new System.EventHandler(this.ComboBoxPath_SelectedIndexChanged);
            this.comboBoxPath.TextChanged += new System.EventHandler(this.ComboBoxPath_TextChanged);
            this.comboBoxPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxPath_KeyDown);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonBrowse.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.buttonBrowse.Location = new System.Drawing.Point(507, -1);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(58, 24);
            this.buttonBrowse.TabIndex = 36;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonNew);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(573, 16);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(59, 29);
            this.panel2.TabIndex = 38;
            // 
            // buttonNew
            // 
            this.buttonNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonNew.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.buttonNew.Location = new System.Drawing.Point(3, -1);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(54, 24);
            this.buttonNew.TabIndex = 36;
            this.buttonNew.Text = "New...";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // PathBoxWithBrowse
            // 
            this.ContextMenu = this.contextMenu1;
            this.Controls.Add(this.groupBox1);
            this.Name = "PathBoxWithBrowse";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(640, 49);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void ButtonBrowse_Click( object sender, System.EventArgs e ) {
            if( _browseMode == BrowseModeType.PATH ) {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                dlg.SelectedPath = comboBoxPath.Text;
                if( dlg.ShowDialog() == DialogResult.OK ) {
                    comboBoxPath.Text = dlg.SelectedPath;
                    // The dialog result is set as text. This Validate call lets the resulting
                    // TextChanged go through the normal delayed check.
                    base.Validate();	// This just causes enough 'focus'-type events to make the TextChanged arrive and get processed.
                }
                dlg.Dispose();
            }
            else {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = _fileFilter;
                dlg.Title = _ofdTitle;
                // The dialog is seeded only when the current text names an existing file (an
                // empty box gives no FileInfo).
                if( File.Exists( comboBoxPath.Text ) ) {
                    FileInfo f = new FileInfo( comboBoxPath.Text );
                    // Only the name without its extension is preset, and the dialog opens in that
                    // file's folder.
                    dlg.FileName = System.IO.Path.GetFileNameWithoutExtension( f.Name );
                    dlg.InitialDirectory = f.Directory.FullName;
                }
                if( dlg.ShowDialog() == DialogResult.OK ) {
                    comboBoxPath.Text = dlg.FileName;
                    base.Validate();	// This just causes enough 'focus'-type events to make the TextChanged arrive and get processed.
                }
                dlg.Dispose();
            }
        }

        private void OnLoaded( object sender, System.EventArgs e ) {
            FinalConstruction();
        }

        private void ComboBoxPath_TextChanged( object sender, System.EventArgs e ) {
            if( _insidecallback )
                return;
            // First, if there are no characters typed in yet, we just can't trigger at all. Send the unexpected event.
            if( comboBoxPath.Text.Length == 0 ) {
                if( InvalidPathSelected != null )
                    InvalidPathSelected( this, new EventArgs() );
                return;
            }

            // Second, clean up the string so we won't screw up 
            if( comboBoxPath.Text.IndexOfAny( new char[] { '*', '?', '\"', '>', '<', '|' } ) >= 0 ) {
                System.Windows.Forms.MessageBox.Show( "The following characters are illegal in a path name: * ? \" > < |" );

                string fixedvalue = comboBoxPath.Text;
                fixedvalue = fixedvalue.Replace( "*", "" );
                fixedvalue = fixedvalue.Replace( "?", "" );
                fixedvalue = fixedvalue.Replace( "\"", "" );
                fixedvalue = fixedvalue.Replace( ">", "" );
                fixedvalue = fixedvalue.Replace( "<", "" );
                fixedvalue = fixedvalue.Replace( "|", "" );
                // The flag makes the TextChanged raised by this assignment return at once. That
                // also means the cleaned text does not restart the timer.
                _insidecallback = true;
                comboBoxPath.Text = fixedvalue;
                _insidecallback = false;

                return;
            }

            // If there is some text there, we restart the typing delay.
            _timer.Stop();
            _timer.Start();
            // At some point in the near future (a few hundred msec) we'll get an Elapsed event.
        }

        private void TextChangedInUIThread() {
            if( _insidecallback ) {
                return;
            }
            try {

                // The flag is set inside the try block, so the finally block always clears it,
                // even after an early return or an exception from an event handler.
                _insidecallback = true;
                // Protect against re-entrancy, since changing the text raises further TextChanged events.

                string enteredpath = comboBoxPath.Text;	// current text displayed in path box
                // Surrounding whitespace is trimmed before the existence check and before the path
                // is saved to history. The displayed text keeps it.
                enteredpath = enteredpath.Trim();	// trim whitespace off it

                // Check that the path has some content
                if( enteredpath.Length == 0 ) {
                    if( InvalidPathSelected != null )
                        InvalidPathSelected( this, new EventArgs() );
                    return;
                }

                // Check that the entered path exists. If it doesn't already exist, don't accept it as a 'Selected' path.
                if( _browseMode == BrowseModeType.PATH && !Directory.Exists( enteredpath ) ) {
                    if( InvalidPathSelected != null )
                        InvalidPathSelected( this, new EventArgs() );
                    return;
                }
                if( _browseMode == BrowseModeType.FILE && !File.Exists( enteredpath ) ) {
                    if( InvalidPathSelected != null )
                        InvalidPathSelected( this, new EventArgs() );
                    return;
                }

                // If the item already exists within the combobox, we should use the EXACT text for that item - this ensures that the history does not get duplicates.
                foreach( string item in comboBoxPath.Items ) {
                    // Matching ignores case, so "c:\data" reuses the stored spelling "C:\Data" and
                    // the history gets no second entry for the same path.
                    if( enteredpath.ToUpper() == item.ToUpper() ) {
                        enteredpath = item;
                        break;
                    }
                    // A trailing backslash also counts as a match. For example, typing "C:\Data\"
                    // is stored as the existing item "C:\Data".
                    if( enteredpath.ToUpper() == item.ToUpper() + @"\" ) {
                        enteredpath = item;
                        break;
                    }
                }

                // The history is written before PathChanged is raised, so handlers already see the
                // new entry at the front.
                SaveHistoryInRegistry( enteredpath );

                // Inform the owner that we've got a new selection
                if( PathChanged != null )
                    PathChanged( this, new EventArgs() );
            }
            finally {
                _insidecallback = false;
            }
        }

        // Runs on a timer thread, so the work is marshalled onto the UI thread.
        private void onTimerExpired( Object source, System.Timers.ElapsedEventArgs e ) {
            // Elapsed is raised on a thread-pool thread, so the check is marshalled onto the UI
            // thread. Invoke blocks until it finishes, so the combo box is only read and changed
            // on its owning thread.
            this.Invoke( new ThreadStart( TextChangedInUIThread ) );
        }

        private void miResetHistory_Click( object sender, System.EventArgs e ) {
            comboBoxPath.Items.Clear();
            comboBoxPath.Text = "";
            SaveHistoryInRegistry( null );
        }

        private void ComboBoxPath_SelectedIndexChanged( object sender, System.EventArgs e ) {
            // Picking a history item is checked immediately, and any pending delayed check is
            // dropped.
            _timer.Stop();
            TextChangedInUIThread();
        }

        private void ComboBoxPath_DropDown( object sender, System.EventArgs e ) {
            // History is reloaded on every drop-down, so entries saved under the same key by
            // another instance appear.
            LoadHistoryFromRegistry();
        }

        private void ComboBoxPath_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e ) {
            switch( e.KeyCode ) {
                case Keys.Return:
                    // Return checks the text immediately, and any pending delayed check is dropped.
                    _timer.Stop();
                    TextChangedInUIThread();
                    break;
            }
        }

        private void buttonNew_Click( object sender, System.EventArgs e ) {
            // The New button, not this control, is passed on as the sender.
            if( NewButtonPressed != null )
                NewButtonPressed( sender, e );
        }

    } // public class PathBoxWithBrowse ...
} // namespace UIElements
