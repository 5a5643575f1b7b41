/*
 * View model for a dialog that edits restriction settings on a list of PartInfo objects. The
 * constructor wraps the list in its default collection view and subscribes to each part's
 * PropertyChanged. When a part in the current selection changes RotationFreedom, EnlargedInterval,
 * Selected or RotationAngle, the new value is copied to every selected part and to all members of
 * their groups. The selection arrives only through SelectionChangedCommand, so nothing is synced
 * until the view executes that command. OK and Cancel both raise RequestClose before their own
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SmartSpaceUI.Data;

namespace SmartSpaceUI.ViewModel
{
    public class DialogFreedomRestrictionsViewModel
    {
        #region Fields

        RelayCommand _commandOK;
        RelayCommand _commandCancel;
        RelayCommand _commandSelectionChanged;
        /// <summary>
        /// Set while a change is being copied, so the PropertyChanged events raised on the other
        /// parts return at once instead of copying again recursively.
        /// </summary>
        private bool _propertyChangedGuard = false;
        /// <summary>
        /// Stays null until SelectionChangedCommand runs; it keeps a reference to the passed list,
        /// so later changes to that same list object are seen here.
        /// </summary>
        IList _selectedItems;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DialogFreedomRestrictionsViewModel(List<PartInfo> i_parts)
        {
            // IsEnabledGroups iterates this view rather than the raw list.
            Parts = CollectionViewSource.GetDefaultView(i_parts);
            foreach (PartInfo obj in i_parts) {
                obj.PropertyChanged += part_PropertyChanged;
            }
            _commandOK = new RelayCommand(param => this.DoOK(), param => this.CanOK);
            _commandCancel = new RelayCommand(param => this.DoCancel(), param => this.CanCancel);
            _commandSelectionChanged = new RelayCommand(param => this.DoSelectionChanged(param), param => this.CanSelectionChanged);
        }

        /// <summary>
        /// Synchronize other parts
        /// </summary>
        private void _onPropertyChanged(string propertyName, PartInfo partInfo)
        {
            // A set, so a part that is both selected and in a selected part's group is written
            // only once.
            HashSet<PartInfo> sync_parts = new HashSet<PartInfo>();
            // find parts to sync
            if (_selectedItems != null &&
                _selectedItems.Count > 0 &&
                _selectedItems.Contains(partInfo)) {
                foreach (PartInfo item in _selectedItems) {
                    sync_parts.Add(item);
                    if (item.Group != null && item.Group.Count > 1) {
                        foreach (PartInfo group_item in item.Group) {
                            sync_parts.Add(group_item);
                        }
                    }
                }
            }
            // Sync needs the changed part in the selection plus at least one other part; one
            // selected ungrouped part gives a set of one and returns here.
            if (sync_parts.Count <= 1) {
                return;
            }
            if (propertyName == "RotationFreedom") {
                RotationalFreedom rf = partInfo.RotationFreedom;
                foreach (PartInfo item in sync_parts) {
                    // The rotation properties are compared before writing so unchanged parts are
                    // skipped; the two bool properties below are written to every part, including
                    // the one that changed.
                    if (item.RotationFreedom != rf) {
                        item.RotationFreedom = rf;
                    }
                }
            } else if (propertyName == "EnlargedInterval") {
                bool bInterval = partInfo.EnlargedInterval;
                foreach (PartInfo item in sync_parts) {
                    item.EnlargedInterval = bInterval;
                }
            } else if (propertyName == "Selected") {
                bool bSelected = partInfo.Selected;
                foreach (PartInfo item in sync_parts) {
                    item.Selected = bSelected;
                }
            } else if (propertyName == "RotationAngle") {
                double dAngle = partInfo.RotationAngle;
                foreach (PartInfo item in sync_parts) {
                    if (item.RotationAngle != dAngle) {
                        item.RotationAngle = dAngle;
                    }
                }
            }
        }

        #endregion

        #region Properties

        public ICollectionView Parts { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Request to close the dialog
        /// </summary>
        public event EventHandler RequestClose = (d,e) => { };
        public event System.EventHandler OnOK = (d,e) => { };
        public event System.EventHandler OnCancel = (d,e) => { };
        #endregion

        #region Event handler
        private void part_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_propertyChangedGuard) { return; }
            PartInfo partInfo = sender as PartInfo;
            if (partInfo == null) { return; }
            try {
                _propertyChangedGuard = true;
                _onPropertyChanged(e.PropertyName, partInfo);
            } finally {
                _propertyChangedGuard = false;
            }
        }
        #endregion

        #region CommandOK

        public RelayCommand CommandOK {
            get {
                return _commandOK;
            }
        }

        void DoOK() {
            this.RequestClose(this, null);
            this.OnOK(this, null);
        }

        private bool CanOK { get { return true; } }

        #endregion // CommandOK

        #region SelectionChangeCommand
        public RelayCommand SelectionChangedCommand {
            get {
                return _commandSelectionChanged;
            }
        }

        void DoSelectionChanged(object parameter) {
            // Throws InvalidCastException if the parameter is not an IList; a null parameter
            // clears the selection, which turns syncing off.
            _selectedItems = (IList)parameter;
        }

        private bool CanSelectionChanged { get { return true; } }

        #endregion // SelectionChangeCommand

        #region CommandCancel

        public RelayCommand CommandCancel {
            get {
                return _commandCancel;
            }
        }

        void DoCancel() {
            this.RequestClose(this, null);
            this.OnCancel(this, null);
        }

        private bool CanCancel { get { return true; } }
        #endregion // CommandCancel

        #region IsEnabledGroups

        /// <summary>
        /// Flag whether the part-grouped item is included
        /// </summary>
        public Visibility IsEnabledGroups {
            get {
                // Reports Visible as soon as any part has a non-null Group, even a group of one,
                // although syncing only follows groups with more than one member.
                foreach (PartInfo part in Parts) {
                    if (part.Group != null) {
                        return Visibility.Visible;
                    }
                }
                return Visibility.Collapsed;
            }
            private set { }
        }

        #endregion
    }
}
