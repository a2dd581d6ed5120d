/*
 * Models a tree of VPN locations in which each node has an id, display data, a NetworkInfo and
 * child locations. The protected constructor and CreateLocation give a node an empty child list
 * and a NetworkInfo. AddChild then rolls the children's best speed index, its uri and any
 * recommended flag up to the parent. GetFavorites and GetClusters walk the tree depth-first,
 * parent before children. The parameterless constructor leaves Children and Network null, so the
 * tree members need one of the initializing constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;

namespace BrabeZa.Client.Engine.Services {
    public class Location {
        /// <summary>
        /// Its id is empty, so IsEmpty reports true for it, as it does for any whitespace id.
        /// </summary>
        public static readonly Location Empty = CreateLocation(string.Empty, string.Empty);

        private string _localizedName;

        public Location(){
        }

        /// <summary>
        /// Unlike CreateLocation(id), which sets Uri to empty, this leaves Uri null.
        /// </summary>
        public Location(String id)
            : this(id, string.Empty, 0, null, false, false, null) {
        }

        public Location(string id, IEnumerable<Location> children)
            : this(id) {
            // Children passed here are appended directly, without AddChild's roll-up of speed
            // index, uri and recommended flag.
            InitializeChildren(children);
        }

        private void InitializeChildren(IEnumerable<Location> children) {
            foreach (var child in children) {
                Children.Add(child);
            }
        }

        protected Location(string id, string name, int speedIndex, string flag, bool isFavorite, bool isRecommended,
                           string uri) {
            // Only null is rejected; an empty id is allowed, and Empty relies on that.
            if (id == null) {
                throw new ArgumentNullException("id");
            }
            Initialize(id, name, speedIndex, flag, isFavorite, isRecommended, uri);
        }

        private void Initialize(string id, string name, int speedIndex, string flag, bool isFavorite, bool isRecommended,
                                string uri) {
            Id = id;
            Name = name;
            Children = new List<Location>();
            Network = new NetworkInfo { SpeedIndex = speedIndex };
            Flag = flag;
            IsFavorite = isFavorite;
            IsRecommended = isRecommended;
            Uri = uri;
        }

        /// <summary>
        ///     Determines if a Location represents a Region
        /// </summary>
        public virtual bool IsRegion {
            get { return LocationType == LocationType.Region; }
        }

        /// <summary>
        ///     Determines if a Location represents a Location leaf
        /// </summary>
        public virtual bool IsCluster {
            // True for any node without children, whatever its LocationType. GetClusters instead
            // selects by LocationType.Cluster.
            get { return !Children.Any(); }
        }

        /// <summary>
        ///     Checks if location is a country that has children
        /// </summary>
        public virtual bool IsCountryAndHasChildren {
            get { return LocationType == LocationType.Country && !IsCluster; }
        }

        public virtual bool IsEmpty {
            get {
                return String.IsNullOrWhiteSpace(Id);
            }
        }

        public string Name { get; set; }

        public string LocalizedName {
            get {
                // Falls back to Name when the localized value is null or empty, so setting it to
                // an empty string shows Name.
                if (!String.IsNullOrEmpty(_localizedName)) {
                    return _localizedName;
                }
                return Name;
            }
            set { _localizedName = value; }
        }

        public virtual int SortOrder { get; set; }

        public virtual string Flag { get; set; }

        public virtual bool IsRecommended { get; set; }

        public virtual bool IsDefault { get; set; }

        public virtual bool IsFavorite { get; set; }

        public virtual IList<Location> Children { get; set; }

        public virtual string Uri { get; set; }

        public virtual LocationType LocationType { get; set; }

        public virtual NetworkInfo Network { get; set; }

        public virtual string Id { get; set; }

        public virtual GeoLocationInfo GeoLocation { get; set; }

        /// <summary>
        /// Accepts every protocol here; overrides can narrow this.
        /// </summary>
        public virtual bool SupportsProtocol(VpnProtocol protocol) {
            return true;
        }

        /// <summary>
        /// Collects in preorder: a favorite parent with one favorite child yields the parent, then
        /// the child.
        /// </summary>
        public virtual IEnumerable<Location> GetFavorites() {
            var favorites = new List<Location>();
            if (IsFavorite) {
                favorites.Add(this);
            }
            favorites.AddRange(Children.SelectMany(l => l.GetFavorites()));
            return favorites;
        }

        /// <summary>
        /// Starts the list with this node, appends each child's already-filtered clusters, and then
        /// filters the whole list by LocationType.
        /// </summary>
        public virtual IEnumerable<Location> GetClusters() {
            var clusters = new List<Location> { this };
            clusters.AddRange(Children.SelectMany(l => l.GetClusters()));
            return clusters.Where(l => l.LocationType == LocationType.Cluster);
        }

        public static Location CreateLocation(string id) {
            return CreateLocation(id, string.Empty, 0, null, false, false, string.Empty);
        }

        public static Location CreateLocation(string id, string name) {
            return CreateLocation(id, name, 0, null, false, false, string.Empty);
        }

        public static Location CreateLocation(string id, string name, string flag, bool isFavorite) {
            return CreateLocation(id, name, 0, flag, isFavorite, false, string.Empty);
        }

        public static Location CreateLocation(string id, string name, int speedIndex, string flag, bool isFavorite,
                                              bool isRecommended, string uri) {
            return new Location(id, name, speedIndex, flag, isFavorite, isRecommended, uri);
        }

        public virtual void AddChild(Location child) {
            Children.Add(child);
            // Children cannot be empty here, since one was just added, so Max does not throw.
            Network.SpeedIndex = Children.Max(l => l.Network.SpeedIndex);
            var itemWithTheSameSpeedIndex = Children.FirstOrDefault(l => l.Network.SpeedIndex.ApproxEquals(Network.SpeedIndex));
            // Takes the uri of the first child whose speed index ApproxEquals the maximum, or
            // empty when none does. For example, children at 3.2 with uri a and at 5.0 with uri b
            // give SpeedIndex 5.0 and Uri b.
            Uri = itemWithTheSameSpeedIndex == null
                      ? string.Empty
                      : itemWithTheSameSpeedIndex.Uri;
            // Overwrites the node's own flag: it becomes true exactly when some child is
            // recommended.
            IsRecommended = Children.Any(l => l.IsRecommended);
        }

        public override string ToString() {
            return Name;
        }
    }
}
