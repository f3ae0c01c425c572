/*
 * Declares a single input box type, Text, as its only member.
 */
namespace MELSAVEL.Common.Enums
{
    public enum InputBoxType { Text }
}
