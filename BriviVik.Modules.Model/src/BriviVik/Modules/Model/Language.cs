/*
 * Lists three display languages, with fixed values 0 to 2.
 */
namespace BriviVik.Modules.Model {
    public enum Language {
        Chinese = 0, 
        Traditional = 1, 
        English = 2
    }
}
