// 009's BankafstemningEnum is a namespace that 008 uses like a type, and InfoMessageType is
// 011's FileInfoMessageType under the name that 008 uses.
global using BankafstemningEnum = BankAfstemning.BankafstemningEnum;
global using InfoMessageType = BankFileParser.Models.FileInfoMessageType;
