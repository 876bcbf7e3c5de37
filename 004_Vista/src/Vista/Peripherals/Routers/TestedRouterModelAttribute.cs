using System;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Marks a router class with a model and firmware it has been tested against.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TestedRouterModelAttribute : Attribute
    {
        #region Properties

        /// <summary>
        /// The tested router model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// The tested firmware version.
        /// </summary>
        public string Firmware { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Firmware stays null when only a model is given.
        /// </summary>
        public TestedRouterModelAttribute(string model)
        {
            Model = model;
        }

        public TestedRouterModelAttribute(string model, string firmware)
        {
            Model = model;
            Firmware = firmware;
        }

        #endregion
    }
}
