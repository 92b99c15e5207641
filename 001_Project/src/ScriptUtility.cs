/*
 * Measures text in half-width units, where ASCII and U+FF61 to U+FF9F count 1 and any other UTF-16
 * unit counts 2, and uses those widths to cut substrings and split text into fixed-width lines. It
 * also maps pixel positions to world coordinates, unpacks 0xRRGGBB integers and "#RRGGBB" strings
 * into Unity colours, and formats dates and zero-padded scores. The methods are static and
 * independent of each other, apart from the width rule they share.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ScriptUtility
{
	// var.
	static bool gsyokika = false;

	// method.
	public static void setSyokika(bool flag)
	{
		gsyokika = flag;
	}

	// 半角単位の幅: 全角文字は２と数える
	static int getWidthHalf(char moji)
	{
		// A character outside the BMP is two surrogate units, so it counts 4.
		if (moji < 0x80 || (0xFF61 <= moji && moji <= 0xFF9F))
		{
			return 1;
		}
		return 2;
	}

	public static int getLengthHalf(string moji)
	{
		int len = 0;
		// Example: "aｱあ漢" gives 1 + 1 + 2 + 2 = 6.
		foreach (char c in moji)
		{
			len += getWidthHalf(c);
		}
		return len;
	}

	public static string getSubstringHalf(string moji, int start, int len)
	{
		string ret = string.Empty;
		int pos = 0;
		foreach (char c in moji)
		{
			int w = getWidthHalf(c);
			// A character is kept only if it lies wholly inside [start, start + len), so a wide
			// one across an edge is dropped, not split. Example: "あいう" with start 3, len 14 skips
			// い at 2 and gives "う".
			if (start <= pos && pos + w <= start + len)
			{
				ret += c;
			}
			pos += w;
		}
		return ret;
	}

	// 全角 len 文字ずつの行に分ける（最低４行）
	public static string[] getTextPage(string moji, int len)
	{
		List<string> page = new List<string>();
		string line = string.Empty;
		int w = 0;
		foreach (char c in moji)
		{
			// A line holds len * 2 units: with len 12, 24 'a' fill it and a following 'b' starts
			// the next line.
			if (len * 2 < w + getWidthHalf(c))
			{
				page.Add(line);
				line = string.Empty;
				w = 0;
			}
			line += c;
			w += getWidthHalf(c);
		}
		page.Add(line);
		// Text that needs more than four lines still gives them all.
		while (page.Count < 4)
		{
			page.Add(string.Empty);
		}
		return page.ToArray();
	}

	public static string delEnter(string moji)
	{
		return moji.Replace("\r", string.Empty).Replace("\n", string.Empty);
	}

	public static float getPixToVecX(int x)
	{
		// With 0 → -33 and 1280 → 33, a 1280-pixel width spans -33 to 33.
		return 0.0515625f * x - 33.0f;
	}

	public static float getPixToVecY(int y)
	{
		// Pixel y grows downward, so 0 → 19 and 720 → about -19.
		return -0.05277778f * y + 19.0f;
	}

	public static float getRGB255toR(int rgb)
	{
		// The alpha byte is masked off; 0xFF8000 gives R = 1.
		return ((rgb & 0x00FF0000) >> 16) / 255.0f;
	}

	public static float getRGB255toG(int rgb)
	{
		return ((rgb & 0x0000FF00) >> 8) / 255.0f;
	}

	public static float getRGB255toB(int rgb)
	{
		return (rgb & 0x000000FF) / 255.0f;
	}

	public static float getCOL255toCOL(int col)
	{
		return col / 255.0f;
	}

	// "#RRGGBB"
	public static Color getHtmlColortoCOLOR(string col)
	{
		// TrimStart strips the '#' because HexNumber parsing does not accept it; a non-hex string
		// throws FormatException.
		int rgb = int.Parse(col.TrimStart('#'), NumberStyles.HexNumber);
		return new Color(getRGB255toR(rgb), getRGB255toG(rgb), getRGB255toB(rgb), 1.0f);
	}

	public static string getDateString()
	{
		// The invariant culture keeps '/' and ':' literal whatever the locale.
		return System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	public static string getScoreString(int value, int digits)
	{
		// Pads to at least digits; a longer value is not cut.
		return value.ToString("D" + digits);
	}
}
