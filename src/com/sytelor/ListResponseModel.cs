/*
 * Shape of every list answer; ModelManager.List treats a missing list as empty.
 */
using System.Collections.Generic;

namespace com.sytelor
{
    public class ListResponseModel<T> : BaseResponseModel
    {
        public List<T> list;
    }
}
