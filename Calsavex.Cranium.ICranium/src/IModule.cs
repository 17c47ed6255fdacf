/*
 * What a host calls on a module without knowing its concrete type: the events, properties and
 * operations that ModuleAbstract declares abstract.
 */
namespace Calsavex.Cranium.ICranium
{
    using System;
    using Calsavex.Cranium.ICranium.Response;

    public interface IModule
    {
        /// <summary>
        /// In Module, raised only when APIUrl changes value, with the module as sender.
        /// </summary>
        event APIUrlLoadedEventHandler APIUrlLoaded;

        event ModuleEventHandler ModuleEvent;

        /// <summary>
        /// A plain EventHandler, so handlers get the ModuleRequestArgs typed as EventArgs.
        /// </summary>
        event EventHandler ModuleRequest;

        /// <summary>
        /// Raises ModuleRequest, passing e through unchanged.
        /// </summary>
        void RaiseModuleRequest(ModuleRequestArgs e);

        Guid CraniumSecurityId { get; set; }

        string SecurityToken { get; set; }

        Guid RegistrationKey { get; set; }

        EnvironmentEnum Environment { get; set; }

        string APIUrl { get; set; }

        bool IsCurrentlySelected { get; set; }

        /// <summary>
        /// Each response type declares no members, so these calls return no data beyond the object
        /// itself.
        /// </summary>
        KeepModuleSessionAliveResponse KeepModuleSessionAlive(params object[] parameters);

        GatherAuthenticationDataResponse GatherAuthenticationData(params object[] parameters);

        /// <summary>
        /// Calls taking signedData receive it ahead of the free-form parameters.
        /// </summary>
        AuthenticateModuleResponse AuthenticateModule(string signedData, params object[] parameters);

        GatherRegistrationDataResponse GatherRegistrationData(params object[] parameters);

        RegisterModuleUserResponse RegisterModuleUser(string signedData, params object[] parameters);

        GatherSubscriptionDataResponse GatherSubscriptionData(params object[] parameters);

        ModuleSubscriptionResponse ModuleSubscription(string signedData, params object[] parameters);

        /// <summary>
        /// Custom calls name the function and pass its parameters as one JSON string.
        /// </summary>
        GatherCustomDataResponse GatherCustomData(string functionName, string jsonParameters);

        CustomActionResponse CustomAction(string functionName, string signedData, string jsonParameters);

        UnLoadResponse UnLoad(params object[] parameters);
    }
}
