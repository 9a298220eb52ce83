// Stand-in for the DevExpress WinForms suite (not the real library): the custom-function interfaces
// of the criteria language. A registered function is called by its name in a criteria text.
using System;

namespace DevExpress.Data.Filtering
{
    public enum FunctionCategory { DateTime, Logical, Math, String, Conversion, Aggregate, All }

    public interface ICustomFunctionOperator
    {
        string Name { get; }
        object Evaluate(params object[] operands);
        Type ResultType(params Type[] operands);
    }

    public interface ICustomFunctionOperatorBrowsable : ICustomFunctionOperator
    {
        int MinOperandCount { get; }
        int MaxOperandCount { get; }
        bool IsValidOperandCount(int count);
        bool IsValidOperandType(int operandIndex, int operandCount, Type type);
        FunctionCategory Category { get; }
        string Description { get; }
    }

    public interface ICustomFunctionOperatorFormattable : ICustomFunctionOperator
    {
        string Format(Type providerType, params string[] operands);
    }
}
