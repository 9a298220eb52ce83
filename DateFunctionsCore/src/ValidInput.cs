/*
 * Names the plus and minus signs and each setup code; Vi0 equals ViPlus (0).
 */
namespace DateFunctionsCore
{

    public enum ValidInput { ViPlus, ViMinus, ViYear, ViDay, ViWeek, ViQuarter, ViBankDay, ViWorkDay, ViWeekDay, Vi115, ViUltimo, ViMonth, ViEastern, ViPrimo, Vi0 = ViPlus };

}
