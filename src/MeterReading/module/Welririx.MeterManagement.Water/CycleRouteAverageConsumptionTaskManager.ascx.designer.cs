namespace Welririx.MeterManagement.Water {
    
    
    public partial class CycleRouteAverageConsumptionTaskManager {
        
        /// <summary>
        /// gaReconcileAccount control.
        /// </summary>
        protected global::Welririx.UI.Web.Controls.GroupArea gaReconcileAccount;
        
        /// <summary>
        /// lblParameter control.
        /// </summary>
        protected global::Welririx.UI.Web.Controls.Label lblParameter;
        
        /// <summary>
        /// ebBillingCycle control.
        /// </summary>
        protected global::Welririx.UI.Web.Controls.EditBox ebBillingCycle;
        
        /// <summary>
        /// ebGroup control.
        /// </summary>
        protected global::Welririx.UI.Web.Controls.EditBox ebGroup;
        
        /// <summary>
        /// ebSubGroup control.
        /// </summary>
        protected global::Welririx.UI.Web.Controls.EditBox ebSubGroup;
        
        /// <summary>
        /// ebAccountClass control.
        /// </summary>
        protected global::Welririx.UI.Web.Controls.EditBox ebAccountClass;
        
        /// <summary>
        /// ebCommitInterval control.
        /// </summary>
        protected global::Welririx.UI.Web.Controls.EditBox ebCommitInterval;
    }
}
