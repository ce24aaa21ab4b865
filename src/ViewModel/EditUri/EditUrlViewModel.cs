/*
 * Holds the state of the dialog that edits one component's URI: which component it is, the URI
 * itself, and whether a save happened. EditUriCommand reads ComponentType and Uri, writes them out
 * and sets WasEdited, while CloseWindowCommand closes the dialog. Both commands are created in the
 * constructor and given this instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditUri.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditUri {
    public class EditUrlViewModel : BaseViewModel {
        private CloseWindowCommand closeWindowCommand;
        private EditUriCommand editUriCommand;
        private ComponentType componentType;
        private Uri uri;
        private bool wasEdited;

        public EditUrlViewModel() {
            InitCommands();
        }

        public CloseWindowCommand CloseWindowCommand {
            get => closeWindowCommand;
            set {
                if (Equals(closeWindowCommand, value)) {
                    return;
                }

                closeWindowCommand = value;
                OnPropertyChanged(nameof(CloseWindowCommand));
            }
        }

        public EditUriCommand EditUriCommand {
            get => editUriCommand;
            set {
                if (Equals(editUriCommand, value)) {
                    return;
                }

                editUriCommand = value;
                OnPropertyChanged(nameof(EditUriCommand));
            }
        }

        /// <summary>
        /// Holds default(ComponentType) until it is set; EditUriCommand throws for anything other
        /// than Frontend and Backend.
        /// </summary>
        public ComponentType ComponentType {
            get => componentType;
            set {
                if (componentType == value) {
                    return;
                }

                componentType = value;
                OnPropertyChanged(nameof(ComponentType));
            }
        }

        public Uri Uri {
            get => uri;
            set {
                // Uses Uri's equality operator, so assigning an equal URI is ignored and raises no
                // change notification.
                if (uri == value) {
                    return;
                }

                uri = value;
                OnPropertyChanged(nameof(Uri));
            }
        }

        public bool WasEdited {
            get => wasEdited;
            set {
                if (wasEdited == value) {
                    return;
                }

                wasEdited = value;
                OnPropertyChanged(nameof(WasEdited));
            }
        }

        /// <summary>
        /// Creating EditUriCommand here ties construction of this view model to the Unity container
        /// already being able to supply FullConfiguration.
        /// </summary>
        private void InitCommands() {
            CloseWindowCommand = new CloseWindowCommand(this);
            EditUriCommand = new EditUriCommand(this);
        }
    }
}
