using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// Wrapper for handled exceptions.
/// It will include more information of elapsed exception.
/// </summary>
public sealed class ExceptionDetails
{
	/// <summary>
	/// The exception type.
	/// </summary>
	readonly string exceptionType;

	/// <summary>
	/// List of all exception properties
	/// </summary>
	readonly ResultList<NameValuePair> exceptionProperties;

	/// <summary>
	/// The wrapped inner exception.
	/// </summary>
	readonly ExceptionDetails innerException;



	/// <summary>
	/// Initializes a new instance of the <see cref="ExceptionDetails"/> class.
	/// </summary>
	/// <param name="exception">The exception. Should not be 'null'.</param>
	public ExceptionDetails(Exception exception)
	{
		// Full type name, e.g. "System.IO.IOException", is kept as text so the details outlive the
		// exception object.
		this.exceptionType = exception.GetType().ToString();
		this.exceptionProperties = ConvertExceptionToObject(exception);

		// Recursion follows the InnerException chain, so each level becomes its own nested
		// ExceptionDetails.
		if (exception.InnerException != null)
			this.innerException = new ExceptionDetails(exception.InnerException);
	}

	/// <summary>
	/// Gets the exception type.
	/// </summary>
	public string GetExceptionTypeName()
	{
		return exceptionType;
	}

	/// <summary>
	/// Gets the exception properties.
	/// </summary>
	public IReadOnlyList<NameValuePair> GetEntries()
	{
		return exceptionProperties;
	}

	/// <summary>
	/// Gets the inner exception (of the type <see cref="ExceptionDetails"/>).
	/// </summary>
	public ExceptionDetails GetInner()
	{
		return innerException;
	}





	/// <summary>
	/// Converts exception to the custom <see cref="NameValuePair"/> entries.
	/// </summary>
	/// <param name="exception">The exception.</param>
	static ResultList<NameValuePair> ConvertExceptionToObject(Exception exception)
	{
		var exceptionProperties = new ResultList<NameValuePair>();
		NameValuePair exceptionProperty;

		//Exception Properties
		exceptionProperty = new NameValuePair("Message", exception.Message);
		exceptionProperties.Add(exceptionProperty);
		exceptionProperty = new NameValuePair("StackTrace", exception.StackTrace);
		exceptionProperties.Add(exceptionProperty);

		//Object Properties
		foreach (var propertyInfo in exception.GetType().GetProperties())
		{
			// InnerException is skipped here because it is captured separately as a nested
			// wrapper.
			if (propertyInfo.Name != "InnerException")
			{
				var value = propertyInfo.GetValue(exception, null);
				var data = string.Empty;

				if (value != null)
				{
					// Values that are neither strings nor collections leave data empty and are
					// dropped.
					if (value is string stringValue)
						data = stringValue;
					else if (value is IDictionary dictionary)
						data = ConvertIDictionary(dictionary);
					else if (value is IEnumerable enumerable)
						data = ConvertIEnumerable(enumerable);

					// Message and StackTrace were already added first, so they are not added
					// twice.
					if (!string.IsNullOrEmpty(data) && propertyInfo.Name != "Message" && propertyInfo.Name != "StackTrace")
					{
						exceptionProperty = new NameValuePair(propertyInfo.Name, data);
						exceptionProperties.Add(exceptionProperty);
					}
				}
			}
		}

		return exceptionProperties;
	}

	/// <summary>
	/// Converts the i enumerable.
	/// </summary>
	/// <param name="enumerable">The enumerable.</param>
	static string ConvertIEnumerable(IEnumerable enumerable)
	{
		object data = default(object);
		var PBuilder = new StringBuilder();

		// Each item goes on its own line; a null item becomes a separator line instead.
		foreach (var item in enumerable)
		{
			data = item;

			if (data != null)
			{
				PBuilder.AppendLine(data.ToString());
				continue;
			}

			//Null Item
			PBuilder.AppendLine("--------------New Begin-------------");
		}

		return PBuilder.ToString();
	}

	/// <summary>
	/// Converts the i dictionary.
	/// </summary>
	/// <param name="dictionary">The dictionary.</param>
	static string ConvertIDictionary(IDictionary dictionary)
	{
		var pBuilder = new StringBuilder();
		IDictionaryEnumerator idicEnumerator = dictionary.GetEnumerator();
		while (idicEnumerator.MoveNext())
		{
			// Entries whose key or value is null are left out.
			if (idicEnumerator.Key != null && idicEnumerator.Value != null)
			{
				pBuilder.AppendLine(string.Format("Key:{0},Value{1}", idicEnumerator.Key, idicEnumerator.Value));
			}
		}
		return pBuilder.ToString();
	}
}
