/*
 * Declares shared enumerations, constant holders and two evaluation-plugin interfaces.
 * IPluginLowLevelEvaluation extends IPluginHandleEvaluation, so an implementer both lists the
 * terms it handles and evaluates them. The two structs carry only string constants and no instance
 * data.
 */
namespace TalviMex.Manager
{
    using System;

    public enum AnglesType
    {
        Rad,
        Deg
    }

    public enum AnswerType
    {
        All,
        Real,
        Imaginary,
        Single,
        Standart
    }

    /// <summary>
    /// Pairs round brackets as the visible delimiters with curly braces as the invisible ones.
    /// </summary>
    public struct Bracket
    {
        public const string LeftVisible = "(";
        public const string RightVisible = ")";
        public const string LeftInvisible = "{";
        public const string RightInvisible = "}";
    }

    public enum FractionsType
    {
        None,
        Fraction,
        Auto,
        Undefined
    }

    public interface IPluginHandleEvaluation : IPlugin, IDisposable
    {
        TermInfo[] TermsHandled { get; }
    }

    public interface IPluginLowLevelEvaluation : IPluginHandleEvaluation, IPlugin, IDisposable
    {
        /// <summary>
        /// Returns a bool. Store and result are passed by reference, so an implementation may
        /// replace either of them, not only change their contents.
        /// </summary>
        bool ExpressionEvaluation(Term root, Term[][] args, ref Store store, ref Term[] result);
    }

    public enum OSType
    {
        NotDefined,
        Windows,
        Linux
    }

    public struct Symbol
    {
        public const string EmptyOperand = "#";
        public const string Infinity = "∞";
    }

    public enum SysSettings
    {
        None,
        UnRepeatable
    }

    /// <summary>
    /// Backed by a byte; its four values, 0 to 3, fit.
    /// </summary>
    public enum TermOrigin : byte
    {
        Undefined,
        BuiltIn,
        Plugin,
        UserDefined
    }

    public enum PlatformType
    {
        NotDefined,
        PC,
        PPC,
        Smartphone
    }

    public enum OptimizationType : byte
    {
        None,
        Symbolic,
        Numeric
    }

    /// <summary>
    /// Every member has an explicit value, written in a mix of decimal and hexadecimal, so
    /// reordering or inserting members leaves existing values unchanged. All lies below the others,
    /// and Information stands outside the otherwise consecutive run.
    /// </summary>
    public enum UnitType
    {
        All = 0x5b,
        Acceleration = 250,
        Activity = 0xfb,
        Angle = 0xfc,
        Area = 0xfd,
        Capacitance = 0xfe,
        CatalyticActivity = 0xff,
        Charge = 0x100,
        Conductance = 0x101,
        Dose = 0x102,
        ElectricCurrent = 0x103,
        Energy = 260,
        FlowRate = 0x105,
        Force = 0x106,
        ForceDensity = 0x107,
        ForcePerLength = 0x108,
        Frequency = 0x109,
        Illuminance = 0x10a,
        Inductance = 0x10b,
        Information = 0x1a7,
        Length = 0x10c,
        LuminousIntensity = 0x10d,
        MagneticFieldStrength = 270,
        MagneticFlux = 0x10f,
        MagneticFluxDensity = 0x110,
        Mass = 0x111,
        Money = 0x112,
        Permeability = 0x113,
        Permittivity = 0x114,
        Potential = 0x115,
        Power = 0x116,
        Pressure = 0x117,
        Resistance = 280,
        Resolution = 0x119,
        Substance = 0x11a,
        Temperature = 0x11b,
        Time = 0x11c,
        Torgue = 0x11d,
        Velocity = 0x11e,
        ViscosityDynamic = 0x11f,
        ViscosityKinematic = 0x120,
        Volume = 0x121
    }
}
