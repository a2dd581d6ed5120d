using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine.Services;
using System.Reactive.Linq;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows
{
    /// <summary>
    /// The members of AppContext, as its callers use them.
    /// </summary>
    public interface IAppContext : System.ComponentModel.INotifyPropertyChanged
    {
        List<Location> FlattenedLocations();
        Location Location { get; set; }
        bool RecommendedClustersOnly { get; set; }
        IObservable<OperationProgress> ConnectionProgress { get; }
        string StatusName { get; }
        X3.SM.IState<Engine.ApplicationStatus, X3.SM.StatusParams> CurrentState { get; set; }
        Engine.ApplicationStatus CurrentStatus { get; }
        string StatusShortDescription { get; }
    }
}
