/*
 * Describes a named news source that searches NewsItems by security and symbol and reports whether
 * the user is entitled to it. The derived interface adds a parameterless Search overload.
 */
using System.Collections.Generic;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.News {
  public interface INewsProvider {
    string Name { get; }
    string LongName { get; }
    IEnumerable<NewsItem> Search(string security, string symbol);

    bool Entitled { get; }
  }

  public interface ITopNewsProvider : INewsProvider {
    IEnumerable<NewsItem> Search();
  }
}
