internal class MessageEnvelope : FormulaExpression, IExpressionSource
{
   private FormulaValue request;

   public override string GetName()
   {
      return "Property";
   }

   ExpressionDefinition IExpressionSource.GetDefinition()
   {
      // Identifies this source kind to IExpressionSource consumers through a fixed enum value.
      return (ExpressionDefinition)3;
   }

   FormulaValue IExpressionSource.GetValue()
   {
      return GetRequest();
   }

   /// <summary>
   /// Null until SetRequest is called.
   /// </summary>
   public FormulaValue GetRequest()
   {
      return request;
   }

   public void SetRequest(FormulaValue property)
   {
      request = property;
   }
}
