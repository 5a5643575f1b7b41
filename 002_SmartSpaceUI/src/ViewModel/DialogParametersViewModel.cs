/*
 * Holds the settings of a nesting parameters dialog for data binding, and turns the dialog's
 * buttons into events that outside code handles. Each setter stores its value and raises change
 * notifications. The OnPropertyChanged override turns any notification into a switch to a
 * bracketed custom profile, except while a profile is being loaded through OnChangeCurrentProfile.
 * Several settings depend on each other: distributing in height with a slice-volume option forces
 * maximize-density stopping, disables the other stop choices and relabels a shared rotation
 * caption. The IDataErrorInfo indexer checks values against container sizes the caller supplies,
 * and Run consults OnBeforeRun before raising RequestClose and OnRun.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using SmartSpaceUI.Data;

namespace SmartSpaceUI.ViewModel
{
    /// <summary>
    /// Each enum-backed choice (stop criteria, input parts, layer thickness source, voxel sizing)
    /// is mirrored by bool properties, so every option can bind to a single bool of its own.
    /// </summary>
    public class DialogParametersViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Constructor/Destructor

        #region Public Constructors

        /// <summary>
        /// The custom profile name is the resource text wrapped in angle brackets, so a resource
        /// text X gives "&lt;X&gt;". Run and Cancel commands are built here, while the other
        /// commands are built lazily in their getters. IsValid starts true so that the first Run is
        /// not swallowed by DoRun's reset branch.
        /// </summary>
        public DialogParametersViewModel()
        {
            this._defaultProfileName = Properties.Resources.DEFAULT_PROFILE_NAME;
            this._customProfileName = "<" + Properties.Resources.CUSTOM_PROFILE_NAME + ">";
            this._commandRun = new RelayCommand((param) => this.DoRun(), (param) => this.CanRun);
            this._commandCancel = new RelayCommand((param) => this.DoCancel(), (param) => this.CanCancel);
            this.IsValid = true;

            // Assigning the field rather than CurrentProfile means no OnChangeCurrentProfile
            // handler runs and no notification fires during construction.
            this._currentProfile = _defaultProfileName;
        }

        #endregion Public Constructors

        #endregion Constructor/Destructor

        #region Members

        #region Public Members
        /// <summary>
        /// A plain flag with no change notification, so a binding is not told when code changes it.
        /// </summary>
        public bool IsProMode
        {
            get
            {
                return this._is_pro_mode;
            }
            set
            {
                this._is_pro_mode = value;
            }
        }

        /// <summary>
        /// Reads and writes the shared Units.Instance setting directly, so every user of
        /// Units.Instance sees the change; no notification is raised from here.
        /// </summary>
        public bool IsUnitsMM
        {
            get { return Units.Instance.IsUnitsMM; }
            set { Units.Instance.IsUnitsMM = value; }
        }

        /// <summary>
        /// An auto-property with no notification; this class never reads it.
        /// </summary>
        public bool IsShowPartIntervalWarning { get; set; }

        private double _partInterval;
        public double PartInterval
        {
            get
            {
                return this._partInterval;
            }
            set
            {
                // The equality guard matters beyond saving work: every notification reaching
                // OnPropertyChanged flips the dialog to the custom profile, so re-setting an
                // unchanged value must not raise one.
                if (this._partInterval == value)
                    return;

                this._partInterval = value;
                this.RaisePropertyChanged("PartInterval");
            }
        }

        private double _marginToSides;
        public double MarginToSides
        {
            get
            {
                return this._marginToSides;
            }
            set
            {
                if (this._marginToSides == value)
                    return;

                this._marginToSides = value;
                this.RaisePropertyChanged("MarginToSides");
            }
        }

        public enum EnumStopCriteria
        {
            StopAtFirstNestingSolution,
            StopOnUserDensity,
            MaximizeDensity
        }

        private EnumStopCriteria _stopCriteria;
        /// <summary>
        /// The setter raises the three bool mirror names and not "StopCriteria" itself, because the
        /// dialog binds to the bools. _UpdateStopCriteria writes through this setter so those bools
        /// refresh.
        /// </summary>
        public EnumStopCriteria StopCriteria
        {
            get
            {
                return this._stopCriteria;
            }
            set
            {
                if (this._stopCriteria == value)
                    return;

                this._stopCriteria = value;
                this.RaisePropertyChanged("IsStopAtFirstSolution");
                this.RaisePropertyChanged("IsStopUntilDensity");
                this.RaisePropertyChanged("IsStopMaximize");
            }
        }

        /// <summary>
        /// Mirror of StopCriteria for one option. Writing true selects the option, and writing
        /// false is ignored, because deselection only happens by selecting another option. Only
        /// this property's own name is raised, so the sibling bools are not notified from here.
        /// </summary>
        public bool IsStopAtFirstSolution
        {
            get
            {
                return this._stopCriteria == EnumStopCriteria.StopAtFirstNestingSolution;
            }
            set
            {
                if (value)
                {
                    this._stopCriteria = EnumStopCriteria.StopAtFirstNestingSolution;
                    this.RaisePropertyChanged("IsStopAtFirstSolution");
                }
            }
        }

        /// <summary>
        /// Same one-way pattern as IsStopAtFirstSolution, for the user-density stop.
        /// </summary>
        public bool IsStopUntilDensity
        {
            get
            {
                return this._stopCriteria == EnumStopCriteria.StopOnUserDensity;
            }
            set
            {
                if (value)
                {
                    this._stopCriteria = EnumStopCriteria.StopOnUserDensity;
                    this.RaisePropertyChanged("IsStopUntilDensity");
                }
            }
        }

        /// <summary>
        /// Same one-way pattern, for maximize-density stopping.
        /// </summary>
        public bool IsStopMaximize
        {
            get
            {
                return this._stopCriteria == EnumStopCriteria.MaximizeDensity;
            }
            set
            {
                if (value)
                {
                    this._stopCriteria = EnumStopCriteria.MaximizeDensity;
                    this.RaisePropertyChanged("IsStopMaximize");
                }
            }
        }

        private double _stopDensityPercent;
        public double StopDensityPercent
        {
            get
            {
                return this._stopDensityPercent;
            }
            set
            {
                if (this._stopDensityPercent == value)
                    return;

                this._stopDensityPercent = value;
                this.RaisePropertyChanged("StopDensityPercent");
            }
        }

        /// <summary>
        /// Computed on each read and has no setter. It is false only when IsDistributeInHeight is
        /// on and DistributeOption is one of the two slice-volume options. The two distribute
        /// setters raise this name so the control refreshes.
        /// </summary>
        public bool IsEnabledStopCriteriaAtFirstSolution
        {
            get
            {
                if (this.IsDistributeInHeight &&
                    (this.DistributeOption == EnumDistributeOption.DistributeOptimizeSliceVolume ||
                     this.DistributeOption == EnumDistributeOption.DistributeInHeightAndSliceVolume))
                {
                    return false;
                }
                return true;
            }

        }

        /// <summary>
        /// Uses the same condition as IsEnabledStopCriteriaAtFirstSolution, _UpdateStopCriteria and
        /// UpdateRotationFreedomCollection; the four copies must change together or the enabled
        /// states, the forced stop criteria and the caption will disagree.
        /// </summary>
        public bool IsEnabledStopCriteriaOptimizeUntil
        {
            get
            {
                if (this.IsDistributeInHeight &&
                    (this.DistributeOption == EnumDistributeOption.DistributeOptimizeSliceVolume ||
                     this.DistributeOption == EnumDistributeOption.DistributeInHeightAndSliceVolume))
                {
                    return false;
                }
                return true;
            }
        }

        private bool _isStopByTime;
        public bool IsStopByTime
        {
            get
            {
                return this._isStopByTime;
            }
            set
            {
                if (this._isStopByTime == value)
                    return;

                this._isStopByTime = value;
                this.RaisePropertyChanged("IsStopByTime");
            }
        }

        private short _hourValue;
        /// <summary>
        /// Stored as short. The indexer accepts 0 to 99 hours, and 0 to 59 for minutes and seconds.
        /// </summary>
        public short StopTimeHourValue
        {
            get
            {
                return this._hourValue;
            }
            set
            {
                if (this._hourValue == value)
                    return;

                this._hourValue = value;
                this.RaisePropertyChanged("StopTimeHourValue");
            }
        }

        private short _minuteValue;
        public short StopTimeMinuteValue
        {
            get
            {
                return this._minuteValue;
            }
            set
            {
                if (this._minuteValue == value)
                    return;

                this._minuteValue = value;
                this.RaisePropertyChanged("StopTimeMinuteValue");
            }
        }

        private short _secondValue;
        public short StopTimeSecondValue
        {
            get
            {
                return this._secondValue;
            }
            set
            {
                if (this._secondValue == value)
                    return;

                this._secondValue = value;
                this.RaisePropertyChanged("StopTimeSecondValue");
            }
        }

        public enum EnumInputParts
        {
            NestSelectedParts,
            NestAllParts
        }

        private EnumInputParts _inputParts;
        /// <summary>
        /// Like StopCriteria, the setter notifies only the two bool mirrors.
        /// </summary>
        public EnumInputParts InputParts
        {
            get
            {
                return this._inputParts;
            }
            set
            {
                if (this._inputParts == value)
                    return;

                this._inputParts = value;
                this.RaisePropertyChanged("IsInputSelectedParts");
                this.RaisePropertyChanged("IsInputAllParts");
            }
        }

        /// <summary>
        /// Writing true selects NestSelectedParts and writing false is ignored; only this name is
        /// raised.
        /// </summary>
        public bool IsInputSelectedParts
        {
            get
            {
                return this._inputParts == EnumInputParts.NestSelectedParts;
            }
            set
            {
                if (value)
                {
                    this._inputParts = EnumInputParts.NestSelectedParts;
                    this.RaisePropertyChanged("IsInputSelectedParts");
                }
            }
        }

        /// <summary>
        /// Writing true selects NestAllParts and writing false is ignored; only this name is
        /// raised.
        /// </summary>
        public bool IsInputAllParts
        {
            get
            {
                return this._inputParts == EnumInputParts.NestAllParts;
            }
            set
            {
                if (value)
                {
                    this._inputParts = EnumInputParts.NestAllParts;
                    this.RaisePropertyChanged("IsInputAllParts");
                }
            }
        }

        private bool _isNestSelectedFirst;
        public bool IsNestSelectedFirst
        {
            get
            {
                return this._isNestSelectedFirst;
            }
            set
            {
                if (this._isNestSelectedFirst == value)
                    return;

                this._isNestSelectedFirst = value;
                this.RaisePropertyChanged("IsNestSelectedFirst");
            }
        }

        /// <summary>
        /// Also written directly by the IsMultiPlatformNesting setter, which bypasses this
        /// property's setter but raises the same two notifications.
        /// </summary>
        private bool _isAutomaticallyAvoidInterlocking;
        private bool _isNestFromCurrentConfiguration;
        public bool IsNestFromCurrentConfiguration
        {
            get
            {
                return this._isNestFromCurrentConfiguration;
            }
            set
            {
                if (this._isNestFromCurrentConfiguration == value)
                    return;

                this._isNestFromCurrentConfiguration = value;
                this.RaisePropertyChanged("IsNestFromCurrentConfiguration");
            }
        }

        /// <summary>
        /// Stored nowhere; it is the inverse of IsAutomaticallyAvoidInterlocking. The setter goes
        /// through that property, so both names are notified from one place.
        /// </summary>
        public bool IsDefineInterlockingCandidates
        {
            get
            {
                return !this.IsAutomaticallyAvoidInterlocking;
            }
            set
            {
                this.IsAutomaticallyAvoidInterlocking = !value;
            }
        }

        /// <summary>
        /// Raises both this name and IsDefineInterlockingCandidates, because the latter is derived
        /// from this value.
        /// </summary>
        public bool IsAutomaticallyAvoidInterlocking
        {
            get
            {
                return this._isAutomaticallyAvoidInterlocking;
            }
            set
            {
                if (this._isAutomaticallyAvoidInterlocking == value)
                    return;

                this._isAutomaticallyAvoidInterlocking = value;
                this.RaisePropertyChanged("IsAutomaticallyAvoidInterlocking");
                this.RaisePropertyChanged("IsDefineInterlockingCandidates");
            }
        }

        private RelayCommand _commandSelectInterlockingCandidates;
        /// <summary>
        /// Built on first read. Its CanExecute reads CanSelectInterlockingCandidates, so it is only
        /// enabled when the user has chosen to define candidates.
        /// </summary>
        public RelayCommand CommandSelectInterlockingCandidates
        {
            get
            {
                if (this._commandSelectInterlockingCandidates == null)
                {
                    this._commandSelectInterlockingCandidates = new RelayCommand((param) => this.DoSelectInterlockingCandidates(), (param) => this.CanSelectInterlockingCandidates);
                }
                return this._commandSelectInterlockingCandidates;
            }
        }

        /// <summary>
        /// Raises OnSelectInterlockingCandidates with this view model as sender and null event
        /// arguments. Nothing happens when no handler is attached.
        /// </summary>
        private void DoSelectInterlockingCandidates()
        {
            if (this.OnSelectInterlockingCandidates != null)
                this.OnSelectInterlockingCandidates(this, null);
        }

        private bool CanSelectInterlockingCandidates
        {
            get
            {
                return this.IsDefineInterlockingCandidates;
            }
        }

        private bool _isUserNestHeight;
        public bool IsUserNestHeight
        {
            get
            {
                return this._isUserNestHeight;
            }
            set
            {
                if (this._isUserNestHeight == value)
                    return;

                this._isUserNestHeight = value;
                this.RaisePropertyChanged("IsUserNestHeight");
            }
        }

        private double _nestHeightValue;
        public double NestHeightValue
        {
            get
            {
                return this._nestHeightValue;
            }
            set
            {
                if (this._nestHeightValue == value)
                    return;

                this._nestHeightValue = value;
                this.RaisePropertyChanged("NestHeightValue");
            }
        }

        private bool _isDistributeInHeight;
        /// <summary>
        /// Affects the stop criteria enabled states, the forced stop criterion and the RotateFreely
        /// caption, so several derived names are raised after the field changes.
        /// </summary>
        public bool IsDistributeInHeight
        {
            get
            {
                return this._isDistributeInHeight;
            }
            set
            {
                if (this._isDistributeInHeight == value)
                    return;

                // The field is written first so that UpdateRotationFreedomCollection and
                // _UpdateStopCriteria see the new value.
                this._isDistributeInHeight = value;
                // The shared caption is rewritten before RotationFreedomCollection is notified, so
                // a refresh reads the new text.
                this.UpdateRotationFreedomCollection();

                this.RaisePropertyChanged("IsDistributeInHeight");
                this.RaisePropertyChanged("IsEnabledStopCriteriaAtFirstSolution");
                this.RaisePropertyChanged("IsEnabledStopCriteriaOptimizeUntil");
                this.RaisePropertyChanged("RotationFreedomCollection");

                // DefaultPartFreedom is notified even though its value does not change here, so
                // its display follows the caption that was just rewritten.
                this.RaisePropertyChanged("DefaultPartFreedom");

                // Runs last, so any forced switch to MaximizeDensity raises its notifications
                // after the enabled states have changed.
                this._UpdateStopCriteria();
            }
        }

        public enum EnumDistributeOption
        {
            DistrubuteInHeight,
            DistributeOptimizeSliceVolume,
            DistributeInHeightAndSliceVolume
        }

        /// <summary>
        /// A static, read-only map from each distribute option to its display caption, shared by
        /// all instances.
        /// </summary>
        private static readonly Dictionary<DialogParametersViewModel.EnumDistributeOption, string> _distributeOptionsCollection = new Dictionary<DialogParametersViewModel.EnumDistributeOption, string>
        {
            {DialogParametersViewModel.EnumDistributeOption.DistrubuteInHeight, Properties.Resources.DLG_OPTION_DISTRIBUTE_IN_HEIGHT},
            {DialogParametersViewModel.EnumDistributeOption.DistributeOptimizeSliceVolume, Properties.Resources.DLG_OPTION_OPTIMIZE_SLICE_VOLUME},
            {DialogParametersViewModel.EnumDistributeOption.DistributeInHeightAndSliceVolume, Properties.Resources.DLG_OPTION_OPTION_SLICE_AND_HEIGHT}
        };

        public Dictionary<DialogParametersViewModel.EnumDistributeOption, string> DistributeOptionsCollection
        {
            get
            {
                return _distributeOptionsCollection;
            }
        }

        private EnumDistributeOption _distributeOption;
        /// <summary>
        /// Same side effects as IsDistributeInHeight, in the same order. Choosing
        /// DistributeOptimizeSliceVolume while distributing in height disables the other stop
        /// choices and forces MaximizeDensity.
        /// </summary>
        public EnumDistributeOption DistributeOption
        {
            get
            {
                return this._distributeOption;
            }
            set
            {
                if (this._distributeOption == value)
                    return;

                this._distributeOption = value;
                this.UpdateRotationFreedomCollection(); 

                this.RaisePropertyChanged("DistributeOption");
                this.RaisePropertyChanged("IsEnabledStopCriteriaAtFirstSolution");
                this.RaisePropertyChanged("IsEnabledStopCriteriaOptimizeUntil");
                this.RaisePropertyChanged("RotationFreedomCollection");

                this.RaisePropertyChanged("DefaultPartFreedom");

                this._UpdateStopCriteria();
            }
        }

        /// <summary>
        /// Writes through the StopCriteria setter. Example: height distribution on with
        /// DistributeInHeightAndSliceVolume gives MaximizeDensity. Outside that condition nothing
        /// is changed, so switching back to DistrubuteInHeight keeps MaximizeDensity until the user
        /// picks another criterion.
        /// </summary>
        private void _UpdateStopCriteria()
        {
            if (this.IsDistributeInHeight &&
                (this.DistributeOption == EnumDistributeOption.DistributeOptimizeSliceVolume ||
                 this.DistributeOption == EnumDistributeOption.DistributeInHeightAndSliceVolume))
            {
                this.StopCriteria = EnumStopCriteria.MaximizeDensity;
            }
        }

        /// <summary>
        /// Static and not read-only. UpdateRotationFreedomCollection rewrites the RotateFreely
        /// caption in place, so a change made through one instance is seen by every instance.
        /// </summary>
        private static Dictionary<RotationalFreedom, string> _rotationalFreedomCollection = new Dictionary<RotationalFreedom, string>
        {
            {RotationalFreedom.Fixed, Properties.Resources.FREEDOM_FIXED},
            {RotationalFreedom.RotateFreely, Properties.Resources.FREEDOM_ROTATE_FREELY},
            {RotationalFreedom.FixZDirection, Properties.Resources.FREEDOM_FIX_Z_DIRECTION},
            {RotationalFreedom.FixXYDirections, Properties.Resources.FREEDOM_FIX_XY_DIRECTION},
            {RotationalFreedom.FixBottomPlane, Properties.Resources.FREEDOM_FIX_BOTTOM_PLANE},
            {RotationalFreedom.FixBottomPlaneAndXY, Properties.Resources.FREEDOM_FIX_BOTTOM_PLANE_AND_XY},
            {RotationalFreedom.FixRotation, Properties.Resources.FREEDOM_TRANSLATE_ONLY}
        };

        /// <summary>
        /// Public so callers can resync the caption after loading settings. Example: height
        /// distribution on with DistributeOptimizeSliceVolume stores FREEDOM_ROTATE_FULL_FREELY.
        /// Height distribution off, or option DistrubuteInHeight, restores FREEDOM_ROTATE_FREELY.
        /// </summary>
        public void UpdateRotationFreedomCollection()
        {
            if (this.IsDistributeInHeight &&
                (this.DistributeOption == EnumDistributeOption.DistributeOptimizeSliceVolume ||
                    this.DistributeOption == EnumDistributeOption.DistributeInHeightAndSliceVolume))
            {
                _rotationalFreedomCollection[RotationalFreedom.RotateFreely] = Properties.Resources.FREEDOM_ROTATE_FULL_FREELY;
            }
            else
            {
                _rotationalFreedomCollection[RotationalFreedom.RotateFreely] = Properties.Resources.FREEDOM_ROTATE_FREELY;
            }
        }

        private bool _isRenestFrom;
        public bool IsRenestFrom
        {
            get
            {
                return this._isRenestFrom;
            }
            set
            {
                if (this._isRenestFrom == value)
                    return;

                this._isRenestFrom = value;
                this.RaisePropertyChanged("IsRenestFrom");
            }
        }

        private double _renestFromValue;
        public double RenestFromValue
        {
            get
            {
                return this._renestFromValue;
            }
            set
            {
                if (this._renestFromValue == value)
                    return;

                this._renestFromValue = value;
                this.RaisePropertyChanged("RenestFromValue");
            }
        }

        /// <summary>
        /// Returns the shared static dictionary itself, not a copy.
        /// </summary>
        public Dictionary<RotationalFreedom, string> RotationFreedomCollection
        {
            get
            {
                return _rotationalFreedomCollection;
            }
        }

        /// <summary>
        /// Builds a new list on each read, holding 90, 45, 30 and 15 in that order.
        /// </summary>
        public List<double> RotationAngleCollection
        {
            get
            {
                return new List<double>()
                {
                    90.0, 45.0, 30.0, 15.0
                };
            }
        }

        private RotationalFreedom _defaultPartFreedom;
        /// <summary>
        /// Raises IsRotationAngleAvailable and DefaultPartAngle too, because both are computed from
        /// this value.
        /// </summary>
        public RotationalFreedom DefaultPartFreedom
        {
            get
            {
                return this._defaultPartFreedom;
            }
            set
            {
                if (this._defaultPartFreedom == value)
                    return;

                this._defaultPartFreedom = value;
                this.RaisePropertyChanged("DefaultPartFreedom");
                this.RaisePropertyChanged("IsRotationAngleAvailable");
                this.RaisePropertyChanged("DefaultPartAngle");
            }
        }

        private double _defaultPartAngle;
        /// <summary>
        /// The stored angle survives while rotation angles are unavailable. Example: freedom Fixed
        /// with 30 stored reads 90. Switching to FixZDirection reads 30 again. The setter still
        /// stores values while the angle is unavailable.
        /// </summary>
        public double DefaultPartAngle
        {
            get
            {
                if (!this.IsRotationAngleAvailable)
                    return 90;
                else
                    return this._defaultPartAngle;
            }
            set
            {
                if (this._defaultPartAngle == value)
                    return;

                this._defaultPartAngle = value;
                this.RaisePropertyChanged("DefaultPartAngle");
            }
        }

        private bool _isRotationAngleAvailable;
        /// <summary>
        /// Computed from the freedom: true only for FixZDirection and FixBottomPlane.
        /// </summary>
        public bool IsRotationAngleAvailable
        {
            get
            {
                return (this._defaultPartFreedom == RotationalFreedom.FixZDirection || this._defaultPartFreedom == RotationalFreedom.FixBottomPlane);
            }
            set
            {
                this._isRotationAngleAvailable = value;
            }
        }

        private bool _isSpecifyFreedom;
        public bool IsSpecifyFreedom
        {
            get
            {
                return this._isSpecifyFreedom;
            }
            set
            {
                if (this._isSpecifyFreedom == value)
                    return;

                this._isSpecifyFreedom = value;
                this.RaisePropertyChanged("IsSpecifyFreedom");
            }
        }

        private bool _isEnlargedIntervalForBigParts;
        public bool IsEnlargedIntervalForBigParts
        {
            get
            {
                return this._isEnlargedIntervalForBigParts;
            }
            set
            {
                if (this._isEnlargedIntervalForBigParts == value)
                    return;

                this._isEnlargedIntervalForBigParts = value;
                this.RaisePropertyChanged("IsEnlargedIntervalForBigParts");
            }
        }

        private double _enlargedInvervalValue;
        public double EnlargedInvervalValue
        {
            get
            {
                return this._enlargedInvervalValue;
            }
            set
            {
                if (this._enlargedInvervalValue == value)
                    return;

                this._enlargedInvervalValue = value;
                this.RaisePropertyChanged("EnlargedInvervalValue");
            }
        }

        private bool _isPlaceOnMachineLayer;
        public bool IsPlaceOnMachineLayer
        {
            get
            {
                return this._isPlaceOnMachineLayer;
            }
            set
            {
                if (this._isPlaceOnMachineLayer == value)
                    return;

                this._isPlaceOnMachineLayer = value;
                this.RaisePropertyChanged("IsPlaceOnMachineLayer");
            }
        }

        public enum EnumLayerThickness
        {
            LayerThicknessFromMachine,
            LayerThicknessManual,
        }

        private EnumLayerThickness _layerThicknessSource;
        public EnumLayerThickness LayerThicknessSource
        {
            get
            {
                return this._layerThicknessSource;
            }
            set
            {
                if (this._layerThicknessSource == value)
                    return;

                this._layerThicknessSource = value;
                this.RaisePropertyChanged("IsLayerThicknessFromMachine");
                this.RaisePropertyChanged("IsLayerThicknessManual");
            }
        }

        public bool IsLayerThicknessFromMachine
        {
            get
            {
                return this._layerThicknessSource == EnumLayerThickness.LayerThicknessFromMachine;
            }
            set
            {
                if (value)
                {
                    this._layerThicknessSource = EnumLayerThickness.LayerThicknessFromMachine;
                    this.RaisePropertyChanged("IsLayerThicknessFromMachine");
                }
            }
        }

        public bool IsLayerThicknessManual
        {
            get
            {
                return this._layerThicknessSource == EnumLayerThickness.LayerThicknessManual;
            }
            set
            {
                if (value)
                {
                    this._layerThicknessSource = EnumLayerThickness.LayerThicknessManual;
                    this.RaisePropertyChanged("IsLayerThicknessManual");
                }
            }
        }

        private double _layerThicknessValue;
        public double LayerThicknessValue
        {
            get
            {
                return this._layerThicknessValue;
            }
            set
            {
                if (this._layerThicknessValue == value)
                    return;

                this._layerThicknessValue = value;
                this.RaisePropertyChanged("LayerThicknessValue");
            }
        }

        private bool _isVoxelSizeAutomatic;
        /// <summary>
        /// The setter notifies the two radio mirrors, not "IsVoxelSizeAutomatic" itself.
        /// </summary>
        public bool IsVoxelSizeAutomatic
        {
            get
            {
                return this._isVoxelSizeAutomatic;
            }
            set
            {
                if (this._isVoxelSizeAutomatic == value)
                    return;

                this._isVoxelSizeAutomatic = value;
                this.RaisePropertyChanged("IsVoxelSizeAutomaticRadio");
                this.RaisePropertyChanged("IsVoxelSizeManualRadio");
            }
        }

        /// <summary>
        /// Writing true switches to automatic sizing; writing false is ignored.
        /// </summary>
        public bool IsVoxelSizeAutomaticRadio
        {
            get
            {
                return this._isVoxelSizeAutomatic;
            }
            set
            {
                if (value)
                    this.IsVoxelSizeAutomatic = true;
            }
        }

        /// <summary>
        /// Inverse view of the same flag. Writing true switches to manual sizing; writing false is
        /// ignored.
        /// </summary>
        public bool IsVoxelSizeManualRadio
        {
            get
            {
                return !this._isVoxelSizeAutomatic;
            }
            set
            {
                if (value)
                    this.IsVoxelSizeAutomatic = false;
            }
        }

        private double _voxelSizeValue;
        public double VoxelSizeValue
        {
            get
            {
                return this._voxelSizeValue;
            }
            set
            {
                if (this._voxelSizeValue == value)
                    return;

                this._voxelSizeValue = value;
                this.RaisePropertyChanged("VoxelSizeValue");
            }
        }

        private bool _isMultiPlatformNesting;
        /// <summary>
        /// Turning multi-platform nesting on also turns automatic interlocking avoidance on.
        /// Turning it off leaves avoidance as it is.
        /// </summary>
        public bool IsMultiPlatformNesting
        {
            get
            {
                return this._isMultiPlatformNesting;
            }
            set
            {
                if (this._isMultiPlatformNesting == value)
                    return;

                this._isMultiPlatformNesting = value;
                this.RaisePropertyChanged("IsMultiPlatformNesting");

                // The field is written directly, and both interlocking names are raised by hand to
                // match what the IsAutomaticallyAvoidInterlocking setter would raise.
                if (this._isMultiPlatformNesting && !this._isAutomaticallyAvoidInterlocking)
                {
                    this._isAutomaticallyAvoidInterlocking = true;
                    this.RaisePropertyChanged("IsAutomaticallyAvoidInterlocking");
                    this.RaisePropertyChanged("IsDefineInterlockingCandidates");
                }
            }
        }

        private bool _isNestOnOpenedPlatforms;
        public bool IsNestOnOpenedPlatforms
        {
            get
            {
                return this._isNestOnOpenedPlatforms;
            }
            set
            {
                if (this._isNestOnOpenedPlatforms == value)
                    return;

                this._isNestOnOpenedPlatforms = value;
                this.RaisePropertyChanged("IsNestOnOpenedPlatforms");
            }
        }


        /// <summary>
        /// Receives a profile name, with "" standing for the default profile in change and save
        /// calls.
        /// </summary>
        public delegate void ProfileHandler(string profile);
        public event ProfileHandler OnChangeCurrentProfile;
        public event ProfileHandler OnSaveProfile;
        public event ProfileHandler OnDeleteProfile;

        /// <summary>
        /// Starts empty; the default profile name only enters the list when Profiles is assigned.
        /// </summary>
        private ObservableCollection<String> _profiles = new ObservableCollection<String>();
        /// <summary>
        /// Assigning clears the list, adds the default name first and then copies the given names
        /// in order. The given collection must not be null, because the copy loop would throw.
        /// Clearing also removes the custom entry, while CurrentProfile keeps its value.
        /// </summary>
        public Collection<String> Profiles
        {
            get
            {
                if (this._profiles == null)
                {
                    this._profiles = new ObservableCollection<String>();
                    this._profiles.Add(this._defaultProfileName);
                }
                return this._profiles;
            }
            set
            {
                this._profiles.Clear();
                this._profiles.Add(this._defaultProfileName);
                foreach (String str in value)
                {
                    this._profiles.Add(str);
                }
            }
        }

        private String _currentProfile;
        /// <summary>
        /// Tracks the selected profile name. The default name and the bracketed custom name are
        /// handled specially when profiles are loaded, saved and deleted.
        /// </summary>
        public String CurrentProfile
        {
            get
            {
                return this._currentProfile;
            }
            set
            {
                // An empty value means the default profile. Example: setting "" stores the default
                // name, and the handler then receives "" again.
                String profile = (value == "" ? this._defaultProfileName : value);
                if (this._currentProfile == profile)
                    return;

                this._currentProfile = profile;
                // Selecting the custom entry only relabels the dialog, so no profile is loaded.
                if (this._currentProfile != this._customProfileName)
                {
                    // The flag stays set while handlers push the loaded profile's values into
                    // properties, so those notifications do not flip the dialog back to the custom
                    // profile.
                    this._modelChangeProfile = true;

                    if (this.OnChangeCurrentProfile != null)
                        this.OnChangeCurrentProfile(this._currentProfile == this._defaultProfileName ? "" : this._currentProfile);

                    this._modelChangeProfile = false;
                }
                this.RaisePropertyChanged("CurrentProfile");

                // Asks WPF to re-query CanExecute, because CanDeleteProfile depends on the profile
                // just selected.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private bool _modelChangeProfile;
        /// <summary>
        /// Reading it tells whether the custom entry is selected. Writing true ensures the custom
        /// entry exists and selects it. Writing false only removes the entry and leaves
        /// CurrentProfile unchanged.
        /// </summary>
        public bool IsProfileModified
        {
            get
            {
                return this.CurrentProfile == this._customProfileName;
            }
            set
            {
                if (value)
                {
                    // The custom entry goes to the top of the list and is added only once.
                    if (!this._profiles.Contains(this._customProfileName))
                        this._profiles.Insert(0, this._customProfileName);
                    // Because the custom name is selected, the CurrentProfile setter skips
                    // OnChangeCurrentProfile; once it is selected, later calls return early on the
                    // equality check.
                    this.CurrentProfile = this._customProfileName;
                }
                else
                {
                    if (this._profiles.Contains(this._customProfileName))
                        this._profiles.Remove(this._customProfileName);
                }
                this.RaisePropertyChanged("IsProfileModified");
            }
        }

        private RelayCommand _commandSaveProfile;
        public RelayCommand CommandSaveProfile
        {
            get
            {
                if (this._commandSaveProfile == null)
                {
                    this._commandSaveProfile = new RelayCommand((param) => this.DoSaveProfile(), (param) => this.CanSaveProfile);
                }
                return this._commandSaveProfile;
            }
        }

        /// <summary>
        /// A named profile is saved under its own name. For the default or custom entry the handler
        /// gets "", which is left to the handler to interpret.
        /// </summary>
        private void DoSaveProfile()
        {
            if (this.OnSaveProfile != null)
                this.OnSaveProfile(this.CurrentProfile != this._defaultProfileName && this.CurrentProfile != this._customProfileName ? this.CurrentProfile : "");
        }

        /// <summary>
        /// Saving is always allowed, including from the default and custom entries.
        /// </summary>
        private bool CanSaveProfile
        {
            get
            {
                return true;
            }
        }

        private RelayCommand _commandDeleteProfile;
        public RelayCommand CommandDeleteProfile
        {
            get
            {
                if (this._commandDeleteProfile == null)
                {
                    this._commandDeleteProfile = new RelayCommand((param) => this.DoDeleteProfile(), (param) => this.CanDeleteProfile);
                }
                return this._commandDeleteProfile;
            }
        }

        /// <summary>
        /// Passes the selected name unchanged. CanDeleteProfile keeps the default and custom
        /// entries from reaching here through the command.
        /// </summary>
        private void DoDeleteProfile()
        {
            if (this.OnDeleteProfile != null)
                this.OnDeleteProfile(this.CurrentProfile);
        }

        /// <summary>
        /// Only a named profile, not the default or the custom entry, can be deleted.
        /// </summary>
        private bool CanDeleteProfile
        {
            get
            {
                return this.CurrentProfile != this._defaultProfileName && this.CurrentProfile != this._customProfileName;
            }
        }

        /// <summary>
        /// Set true by DoRun when OnBeforeRun rejects the settings. This class never sets it back
        /// to false, so a second rejection raises no new notification unless something resets it
        /// first.
        /// </summary>
        public bool IsPartIntervalFocused
        {
            get
            {
                return this._isPartIntervalFocused;
            }
            set
            {
                if (value != this._isPartIntervalFocused)
                {
                    this._isPartIntervalFocused = value;
                    this.RaisePropertyChanged("IsPartIntervalFocused");
                }
            }
        }

        /// <summary>
        /// Returning false blocks the run. With several subscribers, the usual multicast rule
        /// applies: only the last handler's result is used.
        /// </summary>
        public delegate bool BeforeRunHandler(DialogParametersViewModel sender);
        public event EventHandler OnRun;
        public event EventHandler OnCancel;
        public event BeforeRunHandler OnBeforeRun;
        public event EventHandler OnSelectInterlockingCandidates;

        private RelayCommand _commandRun;
        public RelayCommand CommandRun
        {
            get
            {
                return this._commandRun;
            }
        }

        /// <summary>
        /// Order matters: a pending invalid state is consumed first, then the pre-run check runs,
        /// then the dialog is asked to close, and only after that is OnRun raised.
        /// </summary>
        private void DoRun()
        {
            // An invalid state swallows one Run. Example: IsValid false, the first click only
            // resets it to true, and the next click proceeds.
            if (!this.IsValid)
            {
                this.IsValid = true;
                return;
            }

            // A rejected check keeps the dialog open and asks for focus on the part interval
            // field.
            if (this.OnBeforeRun != null && !this.OnBeforeRun(this))
            {
                this.IsPartIntervalFocused = true;
                return;
            }

            if (this.RequestClose != null)
                this.RequestClose(this, null);

            if (this.OnRun != null)
                this.OnRun(this, null);
        }

        private bool CanRun
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Written by outside code; DoRun reads it and resets it to true.
        /// </summary>
        public bool IsValid
        {
            get;
            set;
        }

        private RelayCommand _commandCancel;
        public RelayCommand CommandCancel
        {
            get
            {
                return this._commandCancel;
            }
        }

        /// <summary>
        /// Upper bounds used by the indexer, written by the caller. They default to 0, so until
        /// they are set any positive part interval or layer thickness is reported as too big.
        /// </summary>
        public double ContainerXYDimension;
        public double ContainerZDimension;

        /// <summary>
        /// Close is requested before OnCancel is raised, matching the order in DoRun.
        /// </summary>
        private void DoCancel()
        {
            if (this.RequestClose != null)
                this.RequestClose(this, null);
            if (this.OnCancel != null)
                this.OnCancel(this, null);
        }

        private bool CanCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Only per-property errors are reported; null means no object-level error.
        /// </summary>
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// IDataErrorInfo lookup by property name. It returns null when the value is acceptable or
        /// the name is not checked here. The checks run whether or not the related option is
        /// switched on.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;

                if (name == "PartInterval")
                {
                    // The negative check comes first. With ContainerXYDimension 0, a value of -1
                    // reports "less than 0", while 1 reports "too big".
                    if (this.PartInterval < 0)
                    {
                        result = Properties.Resources.ERROR_PART_INTERVAL_LESS_0;
                    }
                    else if (this.PartInterval > this.ContainerXYDimension)
                    {
                        // The bound and the unit caption are appended by text replacement.
                        // Example: a container size of 250 turns the message tail into ": 250 "
                        // followed by the unit caption. Replace acts on the whole string, so a
                        // "{0}" or "{1}" inside the resource text itself would be replaced too.
                        result = Properties.Resources.ERROR_PART_INTERVAL_TOO_BIG + @": {0} {1}";
                        result = result.Replace("{0}", this.ContainerXYDimension.ToString());
                        result = result.Replace("{1}", Units.Instance.Unit.Caption);
                    }
                }
                else if (name == "MarginToSides")
                {
                    // Negative margins are allowed down to minus the container size. With a size
                    // of 200, -50 passes and -250 fails.
                    if (this.MarginToSides > this.ContainerXYDimension || this.MarginToSides < -this.ContainerXYDimension)
                    {
                        result = Properties.Resources.ERROR_MARGIN_TOO_BIG + @": {0} {1}";
                        result = result.Replace("{0}", this.ContainerXYDimension.ToString());
                        result = result.Replace("{1}", Units.Instance.Unit.Caption);
                    }
                }
                else if (name == "StopDensityPercent")
                {
                    // Both ends are inclusive, so 0 and 100 are accepted.
                    if (this.StopDensityPercent < 0 || this.StopDensityPercent > 100)
                    {
                        result = Properties.Resources.ERROR_STOP_DENSITY_INVALID;
                    }
                }
                else if (name == "RenestFromValue")
                {
                    // Zero is rejected as well as negatives, and the bound is the container's Z
                    // size, not its XY size.
                    if (this.RenestFromValue <= 0)
                    {
                        result = Properties.Resources.ERROR_RENEST_VALUE_LESS_0;
                    }
                    else if (this.RenestFromValue > this.ContainerZDimension)
                    {
                        result = Properties.Resources.ERROR_RENEST_FROM_TOO_BIG + @": {0} {1}";
                        result = result.Replace("{0}", this.ContainerZDimension.ToString());
                        result = result.Replace("{1}", Units.Instance.Unit.Caption);
                    }
                }
                else if (name == "EnlargedInvervalValue")
                {
                    // Reuses the part interval messages and the XY bound.
                    if (this.EnlargedInvervalValue < 0)
                    {
                        result = Properties.Resources.ERROR_PART_INTERVAL_LESS_0;
                    }
                    else if (this.EnlargedInvervalValue > this.ContainerXYDimension)
                    {
                        result = Properties.Resources.ERROR_PART_INTERVAL_TOO_BIG + @": {0} {1}";
                        result = result.Replace("{0}", this.ContainerXYDimension.ToString());
                        result = result.Replace("{1}", Units.Instance.Unit.Caption);
                    }
                }
                else if (name == "LayerThicknessValue")
                {
                    // Must be strictly positive and no greater than the container's Z size.
                    if (this.LayerThicknessValue <= 0)
                    {
                        result = Properties.Resources.ERROR_LAYER_THICKNESS_LESS_0;
                    }
                    else if (this.LayerThicknessValue > this.ContainerZDimension)
                    {
                        result = Properties.Resources.ERROR_LAYER_THICKNESS_TOO_BIG + @": {0} {1}";
                        result = result.Replace("{0}", this.ContainerZDimension.ToString());
                        result = result.Replace("{1}", Units.Instance.Unit.Caption);
                    }
                }
                else if (name == "VoxelSizeValue")
                {
                    // Only positivity is checked; there is no upper bound.
                    if (this.VoxelSizeValue <= 0)
                    {
                        result = Properties.Resources.ERROR_VOXEL_LESS_OR_0;
                    }
                }
                else if (name == "StopTimeHourValue")
                {
                    // Example: 100 hours reports too big, and 99 passes.
                    if (this.StopTimeHourValue < 0)
                    {
                        result = Properties.Resources.ERROR_HOUR_TOO_SMALL;
                    }
                    else if (this.StopTimeHourValue > 99)
                    {
                        result = Properties.Resources.ERROR_HOUR_TOO_BIG;
                    }
                }
                else if (name == "StopTimeMinuteValue")
                {
                    // Range 0 to 59; 60 reports too big.
                    if (this.StopTimeMinuteValue < 0)
                    {
                        result = Properties.Resources.ERROR_MINUTE_TOO_SMALL;
                    }
                    else if (this.StopTimeMinuteValue > 59)
                    {
                        result = Properties.Resources.ERROR_MINUTE_TOO_BIG;
                    }
                }
                else if (name == "StopTimeSecondValue")
                {
                    // Range 0 to 59; 60 reports too big.
                    if (this.StopTimeSecondValue < 0)
                    {
                        result = Properties.Resources.ERROR_SECOND_TOO_SMALL;
                    }
                    else if (this.StopTimeSecondValue > 59)
                    {
                        result = Properties.Resources.ERROR_SECOND_TOO_BIG;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Any property name reaching this method marks the dialog as a modified custom profile,
        /// including derived names such as IsPartIntervalFocused or RotationFreedomCollection.
        /// </summary>
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            // CurrentProfile and IsProfileModified are excluded because the IsProfileModified
            // setter raises both; without the exclusion it would re-enter itself. The flag
            // suppresses the switch while a profile is loading.
            if (!this._modelChangeProfile && name != "CurrentProfile" && name != "IsProfileModified")
                this.IsProfileModified = true;
        }

        #endregion Public Members

        #region Private Members

        #region Fields

        /// <summary>
        /// Raised by both Run and Cancel before their own events, so a dialog can close before the
        /// work starts.
        /// </summary>
        public event EventHandler RequestClose;

        /// <summary>
        /// Profile names are compared by value against these two names.
        /// </summary>
        private string _defaultProfileName;
        private string _customProfileName;

        private bool _is_pro_mode = false;
        /// <summary>
        /// Backs IsPartIntervalFocused; starts false so the first rejected run raises a
        /// notification.
        /// </summary>
        private bool _isPartIntervalFocused = false;

        #endregion Fields

        #endregion Private Members

        #endregion Members
    }
}
