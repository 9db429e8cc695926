/*
 * Handles exceptions by source, configured through write-only product, package and error-server
 * properties.
 */
using System;

namespace CalsaLix.Common.MVVM.Services {
  public interface IUnhandledExceptionService {
    Guid ProductGuid { set; }
    Guid PackageGuid { set; }
    string ErrorServer { set; }
    void HandleException(string source, Exception exception);
  }
}
