/*
 * Declares three enums naming header template kinds, horizontal alignments, with Default as zero,
 * and fixed styles.
 */
namespace BriviVik.Modules.Common.Model {
    public enum EHeaderTemplateType {
        HTQuote,
    }

    public enum EHeaderHorzAlignment {
        Default = 0,
        Near,
        Center,
        Far
    }

    public enum EFixedStyle {
        None,
        Left,
        Right
    }
}
