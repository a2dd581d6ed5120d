/*
 * Identifies an application by name and full path for split tunneling. It normalizes both values
 * so that equality, hashing and ordering in sorted or hashed collections all see non-null strings.
 */
using System;

namespace BrabeZa.Client.Engine.Dto {
    public class SplitTunnelingApplicationInfo : IComparable {
        private string _name;
        private string _path;

        public string Name {
            // Null or whitespace names read as empty, so comparisons never see null.
            get { return !string.IsNullOrWhiteSpace(_name) ? _name : string.Empty; }
            set { _name = value; }
        }

        public string Path {
            get {
                return !string.IsNullOrWhiteSpace(_path) ? System.IO.Path.GetFullPath(_path) : string.Empty;
            }
            set {
                // Stores the absolute form, resolved against the current directory at set time;
                // for example, app.exe under C:\Tools becomes C:\Tools\app.exe. GetFullPath throws
                // for null or empty input.
                _path = System.IO.Path.GetFullPath(value);
            }
        }

        public override bool Equals(object obj) {
            if (obj == null || this.GetType() != obj.GetType()) {
                return false;
            }
            var s = obj as SplitTunnelingApplicationInfo;
            return s.Name == this.Name && s.Path == this.Path;
        }

        public override int GetHashCode()
        {
            // FNV-style mix: starting from the offset basis, each field multiplies the hash by the
            // prime and then xors in that field's hash. Unchecked lets the product wrap instead of
            // throwing.
            const int fnvPrime = 0x01000193; // 16777619
            const int fnvOffset = unchecked((int)(0x811C9DC5));

            var hash = fnvOffset;
            hash = unchecked(hash * fnvPrime) ^ Name.GetHashCode();
            hash = unchecked(hash * fnvPrime) ^ Path.GetHashCode();
            return hash;
        }


        /// <summary>
        /// Orders by name, then by path, using culture-sensitive string CompareTo. A null or
        /// different-type argument returns 1, so this instance sorts after it.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj == null || this.GetType() != obj.GetType()) {
                return 1;
            }
            var s = obj as SplitTunnelingApplicationInfo;
            var cn = this.Name.CompareTo(s.Name);
            if (cn != 0) {
                return cn;
            }
            return this.Path.CompareTo(s.Path);
        }
    }
}
