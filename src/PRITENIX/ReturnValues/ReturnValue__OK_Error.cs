/*
 * Carries an OK or error result with a message, optionally with a payload, and turns an error or a
 * missing payload into one awaited error callback.
 */
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;


namespace PRITENIX.ReturnValues
{

    public class ReturnValue__OK_Error
    {
        public ResultEnum__OK_Error Result { get; set; } = ResultEnum__OK_Error.OK;
        public string Message { get; set; } = "";
    };

    public class ReturnValue_Property__OK_Error<T> : ReturnValue__OK_Error
    {
        public T OkObject { get; set; }

        #region  FUNCTIONS

        /// <summary>
        /// An OK result with a null payload also counts as failure.
        /// </summary>
        public bool IsErrorOrNull()
        {
            return (Result == ResultEnum__OK_Error.ERROR || OkObject == null);
        }
        /// <summary>
        /// Always returns a new object. On failure it awaits the callback with sMessage and reports
        /// ERROR with that message, dropping the old Message. Otherwise it reports OK with the same
        /// payload and an empty message. An exception from the callback becomes ERROR carrying the
        /// exception's message.
        /// </summary>
        public async Task<ReturnValue_Property__OK_Error<T>> ExecuteIfErrorOrNullAsync(Func<string, Task> onErrorAsync, string sMessage)
        {
            try
            {
                if (IsErrorOrNull())
                {
                    await onErrorAsync(sMessage);

                    return new ReturnValue_Property__OK_Error<T>
                    {
                        Result = ResultEnum__OK_Error.ERROR,
                        Message = sMessage
                    };
                }
                else
                {
                    return new ReturnValue_Property__OK_Error<T>
                    {
                        Result = ResultEnum__OK_Error.OK,
                        OkObject = OkObject,
                    };
                }
            }
            catch (Exception ex)
            {
                return new ReturnValue_Property__OK_Error<T>
                {
                    Result = ResultEnum__OK_Error.ERROR,
                    Message = ex.Message
                };
            }
        }

        #endregion
    }
    public class ReturnValue_Property_New__OK_Error<T> : ReturnValue__OK_Error where T : new()
    {
        public T OkObject { get; set; } = new T();
    }
}
