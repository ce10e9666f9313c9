namespace TlcConnectorApi
{
    /// <summary>
    /// An interface for instrument TLC.
    /// </summary>
    public interface IInstrumentTlc : IPolymorphObject
    {
        /// <summary>
        /// Instrument reference.
        /// </summary>
        string Reference { get; }

        /// <summary>
        /// Instrument serial number.
        /// </summary>
        /// <remarks>Serial Number.</remarks>
        string SerialNumber { get; }

        /// <summary>
        /// Indicate whether the instrument has serial number or not.
        /// </summary>
        bool HasSerialNumber { get; }

        /// <summary>
        /// The instrument label.
        /// </summary>
        string Label { get; set; }

        /// <summary>
        /// The instrument family.
        /// </summary>
        string Family { get; }

        /// <summary>
        /// Indicate whether the instrument has Hardware tolerance or not.
        /// </summary>
        bool HasHardwareTolerance { get; }

        /// <summary>
        /// Indicate whether the instrument has hardware preset or not.
        /// </summary>
        bool HasHardwarePreset { get; }

        /// <summary>
        /// Whether the jack is feeding pulses to the instrument or not.
        /// </summary>
        bool ActivityPulse { get; }

        /// <summary>
        /// Whether the power supply of the instrument is enabled or not.
        /// </summary>
        bool OutputEnabled { get; set; }

        /// <summary>
        /// The measured value.
        /// </summary>
        double Value { get; }

        /// <summary>
        /// Get the value.
        /// </summary>
        void RefreshInstrumentValue();

        /// <summary>
        /// Get the value without deadlocking, or sending anything.
        /// </summary>
        void RefreshInstrumentValueSilent();

        /// <summary>
        /// The precise device displayed value digits.
        /// </summary>
        int DeviceValuePreciseDecimals { get; }

        /// <summary>
        /// The measure unit (millimeter, inch).
        /// </summary>
        InstrumentUnit Unit { get; set; }

        /// <summary>
        /// Get the measure unit (millimeter, inch).
        /// </summary>
        void RefreshInstrumentUnit();

        /// <summary>
        /// The battery level of instrument.
        /// </summary>
        InstrumentBatteryLevel BatteryLevel { get; }

        /// <summary>
        /// Refresh instrument battery level.
        /// </summary>
        void RefreshInstrumentBatteryLevel();

        /// <summary>
        /// The connected device.
        /// </summary>
        IDevice Device { get; }

        /// <summary>
        /// Whether the preset is enabled or not.
        /// </summary>
        bool PresetEnabled { get; set; }

        /// <summary>
        /// The preset value.
        /// </summary>
        double PresetValue { get; }

        /// <summary>
        /// The preset offset value.
        /// </summary>
        double OffsetValue { get; }

        /// <summary>
        /// Preset a value.
        /// </summary>
        /// <param name="value">Value.</param>
        void Preset(double value);

        /// <summary>
        /// Preset value to zero (0.000mm or 0.000in).
        /// </summary>
        void ZeroPreset();

        /// <summary>
        /// Reset a preset.
        /// </summary>
        void ResetPreset();

        /// <summary>
        /// The nominal value (mm).
        /// </summary>
        double NominalValue { get; set; }

        /// <summary>
        /// The lower tolerance value (mm).
        /// </summary>
        double LowerTolerance { get; set; }

        /// <summary>
        /// The upper tolerance value (mm).
        /// </summary>
        double UpperTolerance { get; set; }

        /// <summary>
        /// Indicate whether the external channel is enabled or not.
        /// </summary>
        bool IsExternal { get; set; }

        /// <summary>
        /// The device internal error message.
        /// </summary>
        string TlcError { get; }

        /// <summary>
        /// Indicate if the instrument has a TLC error.
        /// </summary>
        bool HasTlcError { get; }

        /// <summary>
        /// Clear TLC error
        /// </summary>
        void ClearTlcError();

        /// <summary>
        /// The last error occured during exchange with instrument.
        /// </summary>
        InstrumentError Error { get; }

        /// <summary>
        /// Clear communication error.
        /// </summary>
        void ClearError();

        /// <summary>
        /// Indicate if the instrument is connected or not.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Check if instrument is connected.
        /// </summary>
        void CheckIsConnected();
    }

    /// <summary>
    /// Instrument battery level.
    /// </summary>
    public enum InstrumentBatteryLevel
    {
        /// <summary>
        /// Unknown battery level.
        /// </summary>
        Unknown,

        /// <summary>
        /// Not Ok battery level.
        /// </summary>
        NotOk,

        /// <summary>
        /// Ok battery level.
        /// </summary>
        Ok
    }

    /// <summary>
    /// Encompass all error type from instrument.
    /// </summary>
    public enum InstrumentError
    {
        /// <summary>
        /// No error.
        /// </summary>
        None,

        /// <summary>
        /// Not connected. It comes from the instrument, only due to:
        /// - Device unplugged
        /// - Device turn off
        /// - Device power source made the device turning off
        /// </summary>
        NotConnected,

        /// <summary>
        /// The data are not sent to the application
        /// </summary>
        DataNotSentToApplication
    }

    /// <summary>
    /// Instrument measure unit.
    /// </summary>
    public enum InstrumentUnit
    {
        /// <summary>
        /// Millimeter.
        /// </summary>
        Millimeter,

        /// <summary>
        /// Inch.
        /// </summary>
        Inch,
    }
}
