/*
 * Converts a SkiaSharp bitmap into a GDI+ Bitmap by encoding it to PNG in memory and then decoding
 * those bytes.
 */
using System;
using System.Drawing;
using System.IO;
using SkiaSharp;

namespace Vista.Controls.Extensions {
   public static class SkiaExtensions {
      public static Bitmap ToBitmap(this SKBitmap skBitmap) {
         if(skBitmap == null)
            throw new ArgumentNullException(nameof(skBitmap));

         using(SKImage image = SKImage.FromBitmap(skBitmap))
         using(SKData data = image.Encode(SKEncodedImageFormat.Png, 100))
         using(MemoryStream stream = new MemoryStream(data.ToArray())) {
            // The copy outlives the disposed stream, which a Bitmap built from a stream needs to
            // stay open.
            using(Bitmap decoded = new Bitmap(stream))
               return new Bitmap(decoded);
         }
      }
   }
}
