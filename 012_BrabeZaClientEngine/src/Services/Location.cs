/*
 * Location tree in which each node holds child locations, a supported-protocol set, network speed
 * data and display flags. The CreateLocation overloads and the id constructors reach the protected
 * constructor, which requires a non-null id and creates Children, Network and the protocol set.
 * The parameterless constructor does none of this, so those stay null until assigned. AddChild
 * recomputes the parent's speed index, Uri and recommended flag from its children, and
 * GetFavorites and GetClusters walk the whole subtree.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.Utils;

namespace BrabeZa.Client.Engine.Services
{
    public class Location
    {
        /// <summary>
        /// Only the keys are read. Every value stored in the shown code is null, so the dictionary
        /// acts as a protocol set with fast lookups.
        /// </summary>
        private IDictionary<VpnProtocol, object> _protocols;
        private string _localizedName;

        /// <summary>
        /// A shared instance with an empty id, so IsEmpty is true. It is built by the full
        /// constructor, so its Children list and protocol set are empty rather than null.
        /// </summary>
        public static readonly Location Empty = CreateLocation(string.Empty, string.Empty, null);

        public Location()
        {
        }

        /// <summary>
        /// Passes an empty name, zero speed index and no protocols, and leaves Uri null. The
        /// CreateLocation overloads pass an empty string for Uri instead.
        /// </summary>
        public Location(string id)
            : this(id, string.Empty, 0, null, false, false, null, null)
        {
        }

        public Location(string id, IEnumerable<Location> children)
            : this(id)
        {
            // Runs after this(id) has created the empty Children list. A null children argument
            // throws when foreach enumerates it.
            InitializeChildren(children);
        }

        private void InitializeChildren(IEnumerable<Location> children)
        {
            foreach (Location child in children)
            {
                Children.Add(child);
            }
        }

        protected Location(string id, string name, int speedIndex, string flag, bool isFavorite, bool isRecommended, string uri, VpnProtocol[] protocols)
        {
            Guard.NotNull(() => id, id);
            Initialize(id, name, speedIndex, flag, isFavorite, isRecommended, uri, protocols);
        }

        private void Initialize(string id, string name, int speedIndex, string flag, bool isFavorite, bool isRecommended, string uri, VpnProtocol[] protocols)
        {
            Id = id;
            Name = name;
            Children = new List<Location>();
            Network = new NetworkInfo()
            {
                SpeedIndex = speedIndex
            };
            Flag = flag;
            IsFavorite = isFavorite;
            IsRecommended = isRecommended;
            Uri = uri;
            // A null array gives an empty ConcurrentDictionary. Otherwise ToDictionary builds a
            // plain Dictionary, and a protocol listed twice throws ArgumentException.
            if (protocols == null)
                _protocols = new ConcurrentDictionary<VpnProtocol, object>();
            else this._protocols = protocols.ToDictionary(x => x, x => (object)null);
        }

        public virtual bool IsRegion
        {
            get { return this.LocationType == LocationType.Region; }
        }

        public virtual bool IsCluster
        {
            // Depends only on having no children, not on LocationType, which is what GetClusters
            // filters on.
            get { return !Children.Any(); }
        }

        public virtual bool IsCountryAndHasChildren
        {
            get { return this.LocationType == LocationType.Country && !this.IsCluster; }
        }

        public virtual VpnProtocol[] Protocols
        {
            // Returns an empty array when the set is null, as after the parameterless constructor.
            get { return this._protocols?.Keys.ToArray() ?? new VpnProtocol[0]; }
            set
            {
                // Follows the same rule as Initialize: null resets to an empty set, and duplicate
                // protocols throw.
                if (value == null)
                    this._protocols = new ConcurrentDictionary<VpnProtocol, object>();
                else this._protocols = value.ToDictionary(x => x, x => (object)null);
            }
        }

        public virtual bool IsEmpty
        {
            // A whitespace-only id also counts as empty.
            get { return string.IsNullOrWhiteSpace(Id); }
        }

        public string Name { get; set; }
        /// <summary>
        /// Falls back to Name when the localized name is null or empty, so assigning null or an
        /// empty string restores the fallback.
        /// </summary>
        public string LocalizedName { get { return !string.IsNullOrEmpty(_localizedName) ? _localizedName : Name; } set { _localizedName = value; } }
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

        public virtual bool SupportsProtocol(VpnProtocol protocol)
        {
            // Auto matches any location with at least one protocol, so a location with none
            // supports nothing, not even Auto. Unlike the Protocols getter, this does not guard
            // against a null set.
            if (protocol == VpnProtocol.Auto)
                return this._protocols.Any();
            return this._protocols.ContainsKey(protocol);
        }

        public virtual IEnumerable<Location> GetFavorites()
        {
            // Pre-order walk: this node comes first if it is a favorite, then the favorites of
            // each child subtree in order. For example, a favorite country with a favorite city
            // child yields country, then city.
            List<Location> favorites = new List<Location>();
            if (IsFavorite)
                favorites.Add(this);
            favorites.AddRange(from l in Children from l2 in l.GetFavorites() select l2);
            return favorites;
        }

        public virtual IEnumerable<Location> GetClusters()
        {
            // Collects this node and every descendant, then keeps those whose LocationType is
            // Cluster. Where is lazy, so the filter runs when the result is enumerated.
            List<Location> clusters = new List<Location> { this };
            clusters.AddRange(from l in Children from l2 in l.GetClusters() select l2);
            return clusters.Where(l => l.LocationType == LocationType.Cluster);
        }

        public static Location CreateLocation(string id, VpnProtocol[] protocols)
        {
            return CreateLocation(id, string.Empty, 0, null, false, false, string.Empty, protocols);
        }

        public static Location CreateLocation(string id, string name, VpnProtocol[] protocols)
        {
            return CreateLocation(id, name, 0, null, false, false, string.Empty, protocols);
        }

        public static Location CreateLocation(string id, string name, string flag, bool isFavorite, VpnProtocol[] protocols)
        {
            return CreateLocation(id, name, 0, flag, isFavorite, false, string.Empty, protocols);
        }

        public static Location CreateLocation(string id, string name, int speedIndex, string flag, bool isFavorite, bool isRecommended, string uri, VpnProtocol[] protocols)
        {
            return new Location(id, name, speedIndex, flag, isFavorite, isRecommended, uri, protocols);
        }

        public virtual void AddChild(Location child)
        {
            // Requires Children and Network to be initialized, as the full constructor does.
            Children.Add(child);

            // The parent's speed index becomes the highest child value, including the new child.
            // For example, children at 3.2, 5.0 and 4.1 give 5.0.
            Network.SpeedIndex = Children.Max(l => l.Network.SpeedIndex);
            // Takes the first child whose speed index matches the maximum via ApproxEquals and
            // copies its Uri. When children tie at the maximum, the earlier one wins, and with no
            // match Uri becomes empty.
            var fastest = Children.FirstOrDefault(l => l.Network.SpeedIndex.ApproxEquals(Network.SpeedIndex));
            Uri = fastest == null ? string.Empty : fastest.Uri;

            // Overwrites any earlier value, so a parent marked recommended becomes false once none
            // of its children are recommended.
            IsRecommended = Children.Any(l => l.IsRecommended);
        }

        public override string ToString()
        {
            // Returns Name rather than LocalizedName, and null when Name is null.
            return Name;
        }
    }
}
