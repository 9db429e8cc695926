/*
 * Looks up a SniperStyle either by numeric id or by target type.
 */
using System;
using CalsaLix.Common.Model;

namespace CalsaLix.Common.MVVM.Services {
  public interface IStyleService {
    SniperStyle GetStyle(int id);
    SniperStyle GetStyle(Type targetType);
  }
}
