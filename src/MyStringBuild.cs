/*
 * Joins any number of values into one string by appending each value's ToString result in order.
 * No arguments give an empty string, and a null element throws.
 */
using System.Text;
using System.Linq;

public class MyStringBuild {

    /// <summary>
    /// 可変長引数に何文字でも文字列を付け足すことができます。
    /// </summary>
    /// <param name="param">構成したい文字列</param>
    /// <returns>構成した文字列</returns>
    public static string StringBuild(params object[] param)
    {
        //StringBuliderで使って見ます
        StringBuilder addString = new StringBuilder();

        //文字を繋げて行くよ
        for (int i = 0; i < param.Length; i++)
        {
            addString.Append(param[i].ToString());

        }
        return addString.ToString();
    }

}
