/*
 * Groups three strings, leftW, rightW and lastW, set together by one constructor.
 */
using UnityEngine;

class WInfo
{
    public string leftW;
    public string rightW;
    public string lastW;

    public WInfo(string _leftW, string _rightW, string _lastW)
    {
        leftW = _leftW;
        rightW = _rightW;
        lastW = _lastW;
    }

}
