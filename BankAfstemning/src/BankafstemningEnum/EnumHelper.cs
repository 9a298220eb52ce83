/*
 * Generic enum helpers. GetValues lists an enum's values, GetDisplayValue turns a value into its
 * DisplayAttribute name with fallbacks, and FormatValues fills {Name} placeholders from an
 * object's properties.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace BankAfstemning.BankafstemningEnum
{
   using System;
   using System.Collections.Generic;

   public static class EnumHelper
   {
      public static IEnumerable<T> GetValues<T>()
      {
         return Enum.GetValues( typeof(T) ).Cast<T>();
      }

      /// <summary>
      /// value must not be null, because GetType runs outside the try. It reads the
      /// DisplayAttribute of the field named by the value, so DayOfWeekPeriodicity.Tuesday gives
      /// "Tirsdag". An enum member without that attribute gives its own name. Other types fall back
      /// to a Name field or property, and finally to the type's name.
      /// </summary>
      public static string GetDisplayValue<T>( this T value )
      {
         Type type = value.GetType();
         try
         {
            MemberInfo memInfo = type.GetField( value.ToString() ) ?? type.GetField( "Name" ) ?? (MemberInfo)type.GetProperty( "Name" );
            var attributes = memInfo?.GetCustomAttributes( typeof(DisplayAttribute), false );
            if ( attributes is DisplayAttribute[] attrs && attrs.Length > 0 )
            {
               return attrs[0].Name;
            }

            if ( value is Enum )
            {
               return value.ToString();
            }
         }
         catch
         {
            // ignored
         }

         return value.GetType().Name ?? value.ToString() ?? string.Empty;
      }

      /// <summary>
      /// Replaces each "{Prop}" with that property's ToString, so "Konto {Nr}" with new { Nr = 5 }
      /// gives "Konto 5". A null property value removes its placeholder, and placeholders that
      /// match no property stay in the text.
      /// </summary>
      public static string FormatValues( this string input, object anonObject )
      {
         string output = string.Copy( input );
         return anonObject.GetType().GetProperties().Aggregate( output, ( current, prop ) => current.Replace( "{" + prop.Name + "}", prop.GetValue( anonObject )?.ToString() ) );
      }
   }
}
