using System;
using System.ComponentModel;

namespace NMRObjective.Properties {
    
    internal sealed partial class Settings {
        
        /// <summary>
        /// Data binding under Mono listens for a PropertyNameChanged event, not for PropertyChanged,
        /// so mapLocationTextBox needs this to show a newly chosen map directory.
        /// </summary>
        public event EventHandler OutputDirectoryChanged;
        
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            base.OnPropertyChanged(sender, e);
            if (e.PropertyName == "OutputDirectory" && OutputDirectoryChanged != null) {
                OutputDirectoryChanged(this, EventArgs.Empty);
            }
        }
    }
}
