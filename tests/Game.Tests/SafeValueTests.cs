/*
 * For each wrapper type, checks that Num returns the constructed value and then a newly set value,
 * with no cheat counted and no quit requested. It then writes a different number into the private
 * stored field: two reads of the tampered value count two cheats in PlayerPrefs and request a
 * quit. Each case starts from a fresh data folder.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SafeValueTests
{
    [Theory]
    [InlineData(typeof(SafeByte), (byte)200)]
    [InlineData(typeof(SafeShort), (short)-30000)]
    [InlineData(typeof(SafeUShort), (ushort)60000)]
    [InlineData(typeof(SafeInt), -2000000000)]
    [InlineData(typeof(SafeUInt), 4000000000u)]
    [InlineData(typeof(SafeLong), -9000000000000L)]
    [InlineData(typeof(SafeULong), 18000000000000000000UL)]
    public void ValueReadsBackAndTamperingCountsACheatAndQuits(Type type, object value)
    {
        TestScene.NewDataFolder();
        object safe = Activator.CreateInstance(type, value);
        PropertyInfo num = type.GetProperty("Num");
        Assert.Equal(value, num.GetValue(safe));
        num.SetValue(safe, value);
        Assert.Equal(value, num.GetValue(safe));
        Assert.Equal(0, PlayerPrefs.GetInt("cheatTime", 0));
        Assert.False(Engine.QuitRequested);

        FieldInfo stored = type.GetField("num", BindingFlags.Instance | BindingFlags.NonPublic);
        // The new stored value is 1, or 2 if the field already holds 1, so it always differs; it
        // is then converted to the field's own type.
        object changed = Convert.ChangeType(Convert.ToDecimal(stored.GetValue(safe)) == 1 ? 2 : 1, stored.FieldType);
        stored.SetValue(safe, changed);
        num.GetValue(safe);
        num.GetValue(safe);
        // Two reads give a count of 2, so each read of a tampered value counts once.
        Assert.Equal(2, PlayerPrefs.GetInt("cheatTime", 0));
        Assert.True(Engine.QuitRequested);
    }
}
