/*
 * Keeps the current length-unit choice in one lazily created Units instance. Two Unit objects,
 * captioned from resources, are built once, and IsUnitsMM, which is true by default, decides which
 * one the Unit property returns.
 */
namespace SmartSpaceUI.Data {
    using System;

    internal class Units {
        private static Units _instance;

        private Unit _unitMm;
        private Unit _unitInch;

        private bool _isMM = true;

        private Units() {
            _unitMm = new Unit();
            _unitMm.Caption = Properties.Resources.KEY_MM;

            _unitInch = new Unit();
            _unitInch.Caption = Properties.Resources.KEY_INCH;
        }
        public static Units Instance {
            get {
                if (_instance == null)
                    _instance = new Units();

                return _instance;
            }
        }

        /// <summary>
        /// Switching IsUnitsMM changes which object is returned but raises no notification.
        /// </summary>
        public Unit Unit {
            get {
                if (!_isMM)
                    return _unitInch;
                else
                    return _unitMm;
            }
        }

        public bool IsUnitsMM {
            get { return _isMM; }
            set { _isMM = value; }
        }
    }

    internal class Unit {
      
        public virtual String Caption { get; set; }

    }
}
