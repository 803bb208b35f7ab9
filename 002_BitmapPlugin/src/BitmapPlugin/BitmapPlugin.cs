/*
 * Builds a list of lowercase file extensions from the installed image decoders, and loads streams
 * as bitmaps, returning null when a stream can't be read as an image.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;

namespace ImagePlugin {
    public class BitmapPlugin : prPlugin.prImageLoader {
        string[] astrSupportExtList;
        public BitmapPlugin() {
            char[] acSplit = new char[] { ';' };
            char[] acTrim = new char[] { '*', ' ' };
            var lisExt = new System.Collections.Generic.List<string>();
            // A decoder extension string such as "*.BMP;*.DIB" is split on ';' and trimmed of
            // leading '*' and spaces, giving ".bmp" and ".dib"; duplicates across decoders are
            // kept.
            Array.ForEach(ImageCodecInfo.GetImageDecoders(), delegate(ImageCodecInfo ici) {
                string[] d = ici.FilenameExtension.Split(acSplit);
                Array.ForEach(d, (string strExt) => lisExt.Add(strExt.TrimStart(acTrim).ToLower()));
            });
            astrSupportExtList = lisExt.ToArray();
        }

        public string[] SupportExt() {
            return astrSupportExtList;
        }

        public Bitmap CreateBmp(Stream inFile) {
            Bitmap bResult = null;
            try {
                bResult = new Bitmap(inFile, false);
                var size = bResult.Size;    // Mono は画像でなくても作るので、ここで ArgumentException を出させる
            }catch(ArgumentException) {
                // Disposes any partly built bitmap before returning null.
                if (bResult != null) bResult.Dispose();
                bResult = null;
            }
            return bResult;
        }
    }
}
