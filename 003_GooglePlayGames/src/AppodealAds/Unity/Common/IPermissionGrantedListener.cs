/*
 * Declares the callbacks through which the Appodeal plugin reports Android permission requests.
 * There is one for writing external storage and one for coarse location, and each receives an int
 * result.
 */
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IPermissionGrantedListener
    {
        /// <summary>
        /// Result of request of permission to write external storage.
        /// </summary>
        /// <param name="result">Result - is the permission granted or not.</param>
        void writeExternalStorageResponse(int result);

        /// <summary>
        /// Result of request of permission to access coarse location.
        /// </summary>
        /// <param name="result">result of requesting permission</param>
        void accessCoarseLocationResponse(int result);
    }
}
