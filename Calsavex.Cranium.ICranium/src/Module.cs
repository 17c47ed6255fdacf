/*
 * Provides a concrete module panel that keeps its registration key, security id, token,
 * environment, selection flag and service address in private fields behind the abstract properties
 * of ModuleAbstract. Changes reach the host through three events: the APIUrl setter raises
 * APIUrlLoaded, OnModuleEvent raises ModuleEvent, and RaiseModuleRequest raises ModuleRequest. The
 * sign-in, registration, subscription, keep-alive, custom data and unload operations are overrides
 * that a class deriving from Module can override again.
 */
namespace Calsavex.Cranium.ICranium
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Calsavex.Cranium.ICranium.Response;

    public class Module : ModuleAbstract
    {
        public Module()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the abstract event with its own field-like backing delegate, so subscribers
        /// attach to this class's list and code here can raise it directly.
        /// </summary>
        public override event ModuleEventHandler ModuleEvent;

        /// <summary>
        /// Public so the host or a derived panel can raise ModuleEvent from outside; the
        /// null-conditional invoke reads the delegate once, so a handler removed on another thread
        /// between check and call cannot cause a null reference, and with no subscribers the call
        /// does nothing.
        /// </summary>
        public void OnModuleEvent(ModuleEventArgs e)
        {
            this.ModuleEvent?.Invoke(this, e);
        }

        public override event APIUrlLoadedEventHandler APIUrlLoaded;

        /// <summary>
        /// Private, so outside code cannot raise APIUrlLoaded through this method; within this
        /// class only the APIUrl setter calls it.
        /// </summary>
        private void OnAPIUrlLoaded(APIUrlLoadedArgs e)
        {
            this.APIUrlLoaded?.Invoke(this, e);
        }

        /// <summary>
        /// Sealed, so classes deriving from Module cannot override this event or its raising method
        /// again.
        /// </summary>
        public sealed override event EventHandler ModuleRequest;

        /// <summary>
        /// Raises ModuleRequest with this panel as sender; nothing happens when no handler is
        /// attached.
        /// </summary>
        public sealed override void RaiseModuleRequest(ModuleRequestArgs e)
        {
            this.ModuleRequest?.Invoke(this, e);
        }

        public override Guid RegistrationKey
        {
            get
            {
                return this.m_RegistrationKey;
            }

            set
            {
                this.m_RegistrationKey = value;
            }
        }

        public override Guid CraniumSecurityId
        {
            get
            {
                return this.m_CraniumSecurityId;
            }

            set
            {
                this.m_CraniumSecurityId = value;
            }
        }

        public override string SecurityToken
        {
            get
            {
                return this.m_SecurityToken;
            }

            set
            {
                this.m_SecurityToken = value;
            }
        }

        public override EnvironmentEnum Environment
        {
            get
            {
                return this.m_Environment;
            }

            set
            {
                this.m_Environment = value;
            }
        }

        /// <summary>
        /// A plain stored flag: setting it raises no event, so selection changes are not announced
        /// through this property.
        /// </summary>
        public override bool IsCurrentlySelected
        {
            get
            {
                return m_IsCurrentlySelected;
            }

            set
            {
                m_IsCurrentlySelected = value;
            }
        }

        public override string APIUrl
        {
            get
            {
                return this.m_APIUrl;
            }

            set
            {
                // String inequality compares contents, so reassigning the same address raises
                // nothing; for example, setting "A" twice fires APIUrlLoaded once, and then
                // setting null fires it once more with a null APIUrl.
                if (this.m_APIUrl != value)
                {
                    this.m_APIUrl = value;
                    // The field is stored before raising, so a handler that reads APIUrl sees the
                    // new value, which also travels in the event args.
                    this.OnAPIUrlLoaded(new APIUrlLoadedArgs() { APIUrl = this.m_APIUrl });
                }
            }
        }

        public override KeepModuleSessionAliveResponse KeepModuleSessionAlive(params object[] parameters)
        {
            throw new NotImplementedException("KeepModuleSessionAlive");
        }

        public override GatherAuthenticationDataResponse GatherAuthenticationData(params object[] parameters)
        {
            throw new NotImplementedException("GatherAuthenticationData");
        }

        public override AuthenticateModuleResponse AuthenticateModule(string signedData, params object[] parameters)
        {
            throw new NotImplementedException("AuthenticateModule");
        }

        public override GatherRegistrationDataResponse GatherRegistrationData(params object[] parameters)
        {
            throw new NotImplementedException("GatherRegistrationData");
        }

        public override RegisterModuleUserResponse RegisterModuleUser(string signedData, params object[] parameters)
        {
            throw new NotImplementedException("RegisterModuleUser");
        }

        public override GatherSubscriptionDataResponse GatherSubscriptionData(params object[] parameters)
        {
            throw new NotImplementedException("GatherSubscriptionData");
        }

        public override ModuleSubscriptionResponse ModuleSubscription(string signedData, params object[] parameters)
        {
            throw new NotImplementedException("ModuleSubscription");
        }

        public override UnLoadResponse UnLoad(params object[] parameters)
        {
            throw new NotImplementedException("UnLoad");
        }

        public override GatherCustomDataResponse GatherCustomData(string functionName, string jsonParameters)
        {
            throw new NotImplementedException("GatherCustomData");
        }

        public override CustomActionResponse CustomAction(string functionName, string signedData, string jsonParameters)
        {
            throw new NotImplementedException("CustomAction");
        }

        /// <summary>
        /// Frees the designer container only on explicit disposal, since on the finalizer path
        /// managed objects may already be collected; base.Dispose then runs ModuleAbstract's
        /// disposal, which releases its own separate container before UserControl's.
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
        /// The setters store these values as given, with no validation, so empty Guids and null
        /// strings are kept unchanged.
        /// </summary>
        private Guid m_RegistrationKey;
        private Guid m_CraniumSecurityId;
        private string m_SecurityToken;
        private string m_APIUrl;
        private bool m_IsCurrentlySelected;
        private EnvironmentEnum m_Environment;
        private System.ComponentModel.IContainer components;
    }
}
