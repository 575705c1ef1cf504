/*
 * Joins strings in order into one result, either with a fresh StringBuilder or with one the caller
 * passes in for reuse.
 */
using System.Text;

public static class StringHelper {
    public static string MergeString(params string[] args) {

        StringBuilder stringBuilder = new StringBuilder();

        for (int i = 0; i < args.Length; i++) {
            stringBuilder.Append(args[i]);
        }
        return stringBuilder.ToString();
    }

    public static string MergeString(StringBuilder builder, params string[] args) {

        // Clearing the builder first lets one builder be reused across calls, as SetupIAPPrice
        // does for each product.
        builder.Length = 0;

        for (int i = 0; i < args.Length; i++) {
            builder.Append(args[i]);
        }
        return builder.ToString();
    }
}
