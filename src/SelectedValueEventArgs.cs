using System;

namespace VmsCommandline
{
    /// <summary>
    /// Selected value event arg parameter.
    /// </summary>
    public class SelectedValueEventArgs : EventArgs
    {
        /// <summary>
        /// The value selected.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// The Value, normalised between -1 and 1.
        /// </summary>
        public float NormalisedValue { get; set; }

        /// <summary>
        /// Overrides the standard ToString data, allowing the debugger to easily display
        /// relevant, human readable information.
        /// </summary>
        /// <returns>A useful string for the debugger.</returns>
        public override string ToString()
        {
            // Example: Value 50 in a -100..100 range gives NormalisedValue 2 * 50 / 200 = 0.5.
            return base.ToString() + string.Format(": Value = {0}, NormalisedValue = {1}", Value, NormalisedValue);
        }
    }
}
