/*
 * Defines the contract for a module as a Windows Forms UserControl implementing IModule. It
 * declares abstract events for address loading, module events and requests, abstract properties
 * for the registration key, security id, token, environment, address and selection flag, and
 * abstract sign-in, registration, subscription, keep-alive, custom data and unload operations. A
 * derived class supplies storage and behaviour; this base adds only disposal of its designer
 * container.
 */
namespace Calsavex.Cranium.ICranium
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Calsavex.Cranium.ICranium.Response;

    /// <summary>
    /// As a UserControl a module can be placed on a host form like any control, while IModule lets
    /// the host call it without knowing the concrete type.
    /// </summary>
    public abstract class ModuleAbstract : UserControl, IModule
    {
        public ModuleAbstract()
        {
            InitializeComponent();
        }

        public abstract event APIUrlLoadedEventHandler APIUrlLoaded;

        public abstract event ModuleEventHandler ModuleEvent;

        /// <summary>
        /// Declared as plain EventHandler while RaiseModuleRequest takes ModuleRequestArgs, so
        /// ModuleRequestArgs must derive from EventArgs and handlers must cast the args to read it.
        /// </summary>
        public abstract event EventHandler ModuleRequest;

        public abstract void RaiseModuleRequest(ModuleRequestArgs e);

        public abstract Guid CraniumSecurityId { get; set; }

        public abstract string SecurityToken { get; set; }

        public abstract Guid RegistrationKey { get; set; }

        public abstract EnvironmentEnum Environment { get; set; }

        public abstract string APIUrl { get; set; }

        public abstract bool IsCurrentlySelected { get; set; }

        public abstract KeepModuleSessionAliveResponse KeepModuleSessionAlive(params object[] parameters);

        public abstract GatherAuthenticationDataResponse GatherAuthenticationData(params object[] parameters);

        /// <summary>
        /// Authentication, registration and subscription each take a signedData string beside the
        /// params array, which may be empty because params allows a call with no extra arguments.
        /// </summary>
        public abstract AuthenticateModuleResponse AuthenticateModule(string signedData, params object[] parameters);

        public abstract GatherRegistrationDataResponse GatherRegistrationData(params object[] parameters);

        public abstract RegisterModuleUserResponse RegisterModuleUser(string signedData, params object[] parameters);

        public abstract GatherSubscriptionDataResponse GatherSubscriptionData(params object[] parameters);

        public abstract ModuleSubscriptionResponse ModuleSubscription(string signedData, params object[] parameters);

        /// <summary>
        /// Custom calls name their target by functionName and pass arguments as one JSON string
        /// instead of a params array; CustomAction also takes signedData.
        /// </summary>
        public abstract GatherCustomDataResponse GatherCustomData(string functionName, string jsonParameters);

        public abstract CustomActionResponse CustomAction(string functionName, string signedData, string jsonParameters);

        public abstract UnLoadResponse UnLoad(params object[] parameters);

        /// <summary>
        /// Frees the container only when disposing is true, because on the finalizer path managed
        /// objects may already be collected.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

        /// <summary>
        /// Private, so Module's field of the same name is a separate container that Module disposes
        /// itself.
        /// </summary>
        private System.ComponentModel.IContainer components;
    }
}
