/*
 * Pairs one input character with its ValidInput type and a description.
 */
namespace DateFunctionsCore
{
    public class ValidInputClass
    {
        public char Input { get; set; }
        public ValidInput InputType { get; set; }
        public string Description { get; set; }
    }
}
