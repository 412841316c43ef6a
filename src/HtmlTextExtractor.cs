/*
 * Extracts plain text from an HTML string by walking the parsed node tree depth-first and joining
 * the collected pieces with no separator. Text nodes yield their InnerText followed by their
 * children's pieces. Element nodes yield only their children's pieces, and other node kinds, such
 * as comments, yield nothing. For example, "<p>a<b>c</b></p>" gives "ac".
 */
using System.Linq;

using HtmlAgilityPack;

public sealed class HtmlTextExtractor
{
   public static string ExtractText(string Html)
   {
      // Parse Html String
      var htmldocument = new HtmlDocument();

      htmldocument.LoadHtml(Html);

      var htmlnodecollection = htmldocument.DocumentNode.ChildNodes.Select(htmlnode => OuterText(htmlnode));

      // Return Text
      return string.Join(string.Empty, htmlnodecollection.SelectMany(htmlnode => htmlnode));
   }

   private static System.Collections.Generic.IEnumerable<string> OuterText(HtmlNode htmlnode)
   {
      if (htmlnode.NodeType == HtmlNodeType.Text)
      {
         return InnerText(htmlnode);
      }
      else if (htmlnode.NodeType == HtmlNodeType.Element)
      {
         // An element with no children, such as a br tag, falls through and contributes nothing.
         if (htmlnode.HasChildNodes)
         {
            return InnerText(htmlnode.ChildNodes);
         }
      }

      return Enumerable.Empty<string>();
   }

   private static System.Collections.Generic.IEnumerable<string> InnerText(HtmlNodeCollection htmlnodecollection)
   {
      System.Collections.Generic.IEnumerable<string> enumerablestring = default;

      var PluralList = new ResultList<string>();

      foreach (var htmlnode in htmlnodecollection)
      {
         var htmlnodestring = OuterText(htmlnode);

         enumerablestring = htmlnodestring;

         // Each child's pieces are appended in document order.
         PluralList.AddRange(enumerablestring);
      }

      return PluralList;
   }

   private static System.Collections.Generic.IEnumerable<string> InnerText(HtmlNode htmlnode)
   {
      if (htmlnode.HasChildNodes)
      {
         var htmlnodecollectionstring = InnerText(htmlnode.ChildNodes);

         // The node's own text comes before any pieces from its children.
         return SequenceExtensions.ToSingleEnumerable(htmlnode.InnerText).Concat(htmlnodecollectionstring);
      }
      else
      {
         return SequenceExtensions.ToSingleEnumerable(htmlnode.InnerText);
      }
   }
}
