/*
 * Two enums: the value kind a binding field holds, and which game value is bound, with NONE last.
 */
using System;

public enum BindingFieldType
{
    Int,
    Float,
    String,
    Bool,
}

public enum BindingDataType
{
	GameMoney,
	CharacterPrice,
	ContinuePrice,
	DistanceNow,
	DistanceMax,
    SettingUseSFX,
    SettingUseBGM,
    GameMoneyNow,
    NONE
}
