using System;

using XcImpl;
using XcImpl.Delegates;

namespace Xc {

// Adding to different partial class file just to factor out a bit
public partial class Client : IClient {
	public ILocation SmartLocation {
		get { return Location.NewSmartLocation(impl); }
	}

	public IPlaceList Favourites {
		get { return PlaceList.NewFavourites(impl); }
	}

	public IPlaceList RecentPlaces {
		get { return PlaceList.NewRecentPlaces(impl); }
	}

	public void IteratePlaces(
		IPlaceList pl,
		IVpnRoot v,
		int max,
		Action<IPlace> cb
	) {
		// Native iteration yields countries and locations through separate callbacks; both are
		// duplicated and passed to cb as IPlace.
		var callCountry = new Action_IntPtr_IntPtr((ctx, impl_country) => {
			var country = Country.NewDup(impl_country);
			cb((IPlace)country);
		});
		var callLocation = new Action_IntPtr_IntPtr((ctx, impl_location) => {
			var loc = Location.NewDup(impl_location);
			cb((IPlace)loc);
		});
		var callbacks = new XcClientIteratePlacesCb();
		callbacks.XcClientIterateCountryCb = callCountry;
		callbacks.XcClientIterateLocationCb = callLocation;
		// pl and v must be the library's own PlaceList and VpnRoot types or the casts throw. A null v
		// (no VPN root yet) goes to the native side as a null root, which yields no places.
		XcImpl.client.XcClientIteratePlaces(this.impl, ((PlaceList)pl).impl, ((Xc.VpnRoot)v)?.impl, max, IntPtr.Zero, callbacks);
		// Keeps the callback struct and its delegates alive for the whole synchronous native
		// iteration.
		GC.KeepAlive(callbacks); // Make sure callbacks aren't deleted until the end of this scope
	}

}

}
