/*
 * Holds the editable settings of one part as a bindable item: name, group, volume, density,
 * interval flag, selection, and rotational freedom with an optional rotation angle. Every setter
 * raises PropertyChanged with its property's name, and Selected also raises SelectionChanged. The
 * ...ForSorting properties turn these values into sort keys, either by inverting flags or by
 * substituting a default angle. The captions for the freedom choices come from one static
 * dictionary shared by all instances, and UpdateFreedomCollection can swap its RotateFreely entry.
 */
using System;
using System.Collections.Generic;
    using System.Windows;
using System.ComponentModel;

using SmartSpaceUI.Properties;

namespace SmartSpaceUI.Data
{
    public class PartInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Initialized with an empty delegate so Selected can raise it without a null check; the
        /// sender is the part and the event args are null.
        /// </summary>
        public event EventHandler SelectionChanged = delegate { };

        public PartInfo()
        {
        }

        /// <summary>
        /// Rewrites the RotateFreely caption in the dictionary shared by every PartInfo: true picks
        /// the FREEDOM_ROTATE_FULL_FREELY text, and false restores the initial
        /// FREEDOM_ROTATE_FREELY text. The dictionary raises no change notification, so views show
        /// the new caption only when they read it again.
        /// </summary>
        public static void UpdateFreedomCollection(bool i_is_free)
        {
            if (i_is_free)
                _rotationalFreedomCollection[RotationalFreedom.RotateFreely] = Resources.FREEDOM_ROTATE_FULL_FREELY;
            else
                _rotationalFreedomCollection[RotationalFreedom.RotateFreely] = Resources.FREEDOM_ROTATE_FREELY;
        }

        private string _partName;
        public string PartName
        {
            get { return _partName; }
            set
            {
                _partName = value;
                NotifyPropertyChanged("PartName");
            }
        }

        private string _groupName;
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                _groupName = value;
                NotifyPropertyChanged("GroupName");
            }
        }

        private bool _isSelected;
        public bool Selected
        {
            get { return _isSelected; }
            set
            {
                // Unlike the other setters, this one returns early on an unchanged value, so
                // PropertyChanged and SelectionChanged fire only on a real change.
                if (_isSelected == value) return;

                _isSelected = value;
                NotifyPropertyChanged("Selected");
                SelectionChanged(this, null);
            }
        }
        /// <summary>
        /// Inverted because an ascending sort puts false before true, so selected parts are listed
        /// first.
        /// </summary>
        public bool SelectedForSorting
        {
            get { return !Selected; }
        }

        private double _volume;
        public double Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;   NotifyPropertyChanged("Volume"); 
            }
        }

        private RotationalFreedom _rotationalFreedom;
        public RotationalFreedom RotationFreedom
        {
            get
            {
                return _rotationalFreedom;
            }
            set
            {
                _rotationalFreedom = value;

                NotifyPropertyChanged("RotationFreedom");
                // IsRotationAngleAvailable is computed from the freedom value, so it is announced
                // here to make bound controls read it again.
                NotifyPropertyChanged("IsRotationAngleAvailable");
            }
        }

        double _rotationAngle;
        public double RotationAngle
        {
            get
            {   
                return _rotationAngle;
            }
            set
            {
                _rotationAngle = value;

            NotifyPropertyChanged("RotationAngle");
            }
        }
        public double RotationalAngleForSorting
        {
            get
            {
                // Parts with no applicable angle sort as if their angle were 90, the first choice
                // in RotationAngleCollection.
                if (!IsRotationAngleAvailable)
                    return 90;

                return _rotationAngle;
            }
        }
        /// <summary>
        /// Builds a new list on every read, offering 90, 45, 30 and 15 as the angle choices.
        /// </summary>
        public List<double> RotationAngleCollection
        {
            get
            {
                return new List<double>() { 
                    90, 45, 30, 15
                };
            }
        }
        bool _isRotationAngleAvailable;
        public Boolean IsRotationAngleAvailable
        {
            get
            {
                // True only for FixZDirection and FixBottomPlane.
                return _rotationalFreedom == RotationalFreedom.FixZDirection
                    || _rotationalFreedom == RotationalFreedom.FixBottomPlane;
            }
            set
            {
                _isRotationAngleAvailable = value;
            }
        }
        public int RotationalFreedomForSorting
        {
            get
            {
                // Sorts by the underlying integer value of the RotationalFreedom enum.
                return (int)_rotationalFreedom;
            }
       
        }
        public Dictionary<RotationalFreedom, String> RotationFreedomCollection
        {
            get
            {
                return _rotationalFreedomCollection;
            }
        }
        /// <summary>
        /// One dictionary shared by all instances that maps each freedom value to its localized
        /// caption from Resources; RotationFreedomCollection returns this same object.
        /// </summary>
        private static Dictionary<RotationalFreedom, String> _rotationalFreedomCollection =
            new Dictionary<RotationalFreedom, String>() {
                {RotationalFreedom.Fixed, Resources.FREEDOM_FIXED},
                {RotationalFreedom.RotateFreely, Resources.FREEDOM_ROTATE_FREELY},
                {RotationalFreedom.FixZDirection, Resources.FREEDOM_FIX_Z_DIRECTION},
                {RotationalFreedom.FixXYDirections, Resources.FREEDOM_FIX_XY_DIRECTION},
                {RotationalFreedom.FixBottomPlane, Resources.FREEDOM_FIX_BOTTOM_PLANE},
                {RotationalFreedom.FixBottomPlaneAndXY, Resources.FREEDOM_FIX_BOTTOM_PLANE_AND_XY},
                {RotationalFreedom.FixRotation, Resources.FREEDOM_TRANSLATE_ONLY}
            };

        private double _density;
        public double DensityPercent
        {
            get
            {
                return _density;
            }
            set
            {
                _density = value;

                NotifyPropertyChanged("DensityPercent");
            }
        }

        private bool _enlargedInterval;
        public bool EnlargedInterval
        {
            get
            {
                return _enlargedInterval;
            }
            set
            {
                _enlargedInterval = value;

                NotifyPropertyChanged("EnlargedInterval");
            }
        }
        /// <summary>
        /// Inverted like SelectedForSorting, so parts with an enlarged interval come first in an
        /// ascending sort.
        /// </summary>
        public bool EnlargedIntervalForSorting
        {
            get { return !EnlargedInterval; }
        }
     
        HashSet<PartInfo> _group;
        public HashSet<PartInfo> Group
        {
            get { return _group;}
            set { _group = value; }
        }
   

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }



    }
}
