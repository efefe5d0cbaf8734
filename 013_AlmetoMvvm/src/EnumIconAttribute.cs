/*
 * Marks an enum member with an image path, which the enum icon converters return as text or load
 * as a bitmap.
 */
using System.Windows;
using System;

namespace Almeto.Mvvm
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumIconAttribute : Attribute
    {
        public readonly string ImgPath;

        public UriKind PathUriKind = UriKind.Relative;

        public EnumIconAttribute(string imgPath)
        {
            ImgPath = imgPath;
        }
    }
}
