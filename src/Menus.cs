using UnityEngine;

/// \delegate GenericCallback
/// \brief a generic callback function
public delegate void GenericCallback(params object[] list);
