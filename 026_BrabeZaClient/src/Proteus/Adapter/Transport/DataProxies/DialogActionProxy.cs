/*
 * Reads and writes the user's dialog choices as service parameters. Each public call turns a
 * dialog key into a ParameterName and wraps one parameter in a get or set request. It sends the
 * request through a client taken from the factory and throws AppServiceException when the reply's
 * ErrorMessage is not empty. The three private switches must list the same names. A key mapped in
 * GetParameterNameByKey but missing from the other two throws ArgumentException, after the request
 * in GetAction and before it in SetAction.
 */
using System;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Proteus.Adapter.Errors;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public class DialogActionProxy : IDialogActionProxy
    {
        /// <summary>
        /// A client is requested from this factory on every GetAction and SetAction call; none is
        /// held between calls.
        /// </summary>
        private readonly IAppServiceClientFactory _clientFactory;

        public DialogActionProxy(IAppServiceClientFactory clientFactory)
        {
            if (clientFactory == null)
            {
                throw new ArgumentNullException("clientFactory");
            }
            _clientFactory = clientFactory;
        }

        /// <summary>
        /// An unknown key throws AppServiceException before any request is sent. Only the first
        /// parameter of the reply is read, and First throws InvalidOperationException if the
        /// reply's list is empty.
        /// </summary>
        public UiAction GetAction(string key)
        {
            var paramName = GetParameterNameByKey(key);

            var request = new GetParametersRequest { Parameters = { paramName } };

            var reply = _clientFactory.GetClient().GetParameters(request);

            if (!string.IsNullOrEmpty(reply.ErrorMessage))
            {
                throw new AppServiceException("Error getting dialog params: " + reply.ErrorMessage);
            }

            return GetParameterValueByName(reply.Parameters.First(), paramName);
        }

        /// <summary>
        /// The sent Parameter has only the field chosen by the key set. Nothing from the reply is
        /// used except its error text.
        /// </summary>
        public void SetAction(string key, UiAction value)
        {
            var paramName = GetParameterNameByKey(key);

            var parameter = CreateParameterByName(paramName, value);

            var request = new SetParametersRequest { Parameters = { parameter } };

            var reply = _clientFactory.GetClient().SetParameters(request);

            if (!string.IsNullOrEmpty(reply.ErrorMessage))
            {
                throw new AppServiceException("Error setting dialog params: " + reply.ErrorMessage);
            }
        }

        /// <summary>
        /// Keys must match exactly, including case. For example, the key ending in
        /// "HideWhenMinimized" selects ParameterName.UiHideWhenMinimizedAction, while a null or
        /// unlisted key falls to the default branch.
        /// </summary>
        private ParameterName GetParameterNameByKey(string key)
        {
            switch (key)
            {
                case "BrabeZa.Client.Windows.Managers.DialogService==InternetTrafficUnsecureWarning":
                    return ParameterName.UiConnectedLocationChangeAction;

                case "BrabeZa.Client.Windows.Managers.DialogService==ConfirmAppQuitWhenConnected":
                    return ParameterName.UiConnectedAppQuitAction;

                case "BrabeZa.Client.Windows.Managers.DialogService==HideWhenMinimized":
                    return ParameterName.UiHideWhenMinimizedAction;

                case "BrabeZa.Client.Windows.Managers.DialogService==RememberSendDiagnosticConnectionErrors":
                    return ParameterName.UiSendDiagnosticConnectionErrorsAction;

                default:
                    throw new AppServiceException("key not found");
            }
        }

        /// <summary>
        /// Reads the field of the reply parameter that matches name and ignores its other fields.
        /// </summary>
        private UiAction GetParameterValueByName(Parameter parameter, ParameterName name)
        {
            switch (name)
            {
                case ParameterName.UiConnectedLocationChangeAction:
                    return parameter.UiConnectedLocationChangeAction;

                case ParameterName.UiConnectedAppQuitAction:
                    return parameter.UiConnectedAppQuitAction;

                case ParameterName.UiHideWhenMinimizedAction:
                    return parameter.UiHideWhenMinimizedAction;

                case ParameterName.UiSendDiagnosticConnectionErrorsAction:
                    return parameter.UiSendDiagnosticConnectionErrorsAction;

                default:
                    throw new ArgumentException("Unexpected parameter name", "name");
            }
        }

        /// <summary>
        /// Builds a Parameter with only the field for name set, so each request changes one dialog
        /// choice.
        /// </summary>
        private Parameter CreateParameterByName(ParameterName name, UiAction value)
        {
            switch (name)
            {
                case ParameterName.UiConnectedLocationChangeAction:
                    return new Parameter { UiConnectedLocationChangeAction = value };

                case ParameterName.UiConnectedAppQuitAction:
                    return new Parameter { UiConnectedAppQuitAction = value };

                case ParameterName.UiHideWhenMinimizedAction:
                    return new Parameter { UiHideWhenMinimizedAction = value };

                case ParameterName.UiSendDiagnosticConnectionErrorsAction:
                    return new Parameter { UiSendDiagnosticConnectionErrorsAction = value };

                default:
                    throw new ArgumentException("Unexpected parameter name", "name");
            }
        }
    }
}
