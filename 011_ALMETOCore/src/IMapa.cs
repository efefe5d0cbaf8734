using System.Collections;
using System.Collections.Generic;
using ValidationHelpers;

namespace ALMETO.Core
{
    using System;

    /// <summary>
    /// Representa a interface que um mapa de injeção genérico deve possuir
    /// </summary>
    public interface IMapa : IEnumerable<IMapaLinhaItem>
    {
        /// <summary>
        /// Weakly typed indexer by row and load. The generic interface below gives a typed version
        /// of the same access.
        /// </summary>
        object this[object linha, object carga] { get; set; }
        IMapaLinhaItem this[object linha] { get; }
    }

    /// <summary>
    /// Representa um mapa onde possui 3 dimensões X, Y e Z onde Z são os dados
    /// </summary>
    /// <typeparam name="TData">A estrutura do dado</typeparam>
    /// <typeparam name="TCarga">A estrutura de carga</typeparam>
    /// <typeparam name="TLinha">A estrutura da linha</typeparam>
    public interface IMapa<TData, TCarga, TLinha> : IMapa, IEnumerable<IMapaLinhaItem<TData, TCarga, TLinha>>
    {
        TData this[TLinha linha, TCarga carga] { get; set; }

        /// <summary>
        /// Returns all the cells of one row, each indexed by load.
        /// </summary>
        IMapaLinhaItem<TData, TCarga, TLinha> this[TLinha linha] { get; }
    }

    public interface IMapaLinhaItem : IEnumerable<IMapaItem>
    {
        object Linha { get; }

        object this[object carga] { get; set; }
    }

    /// <summary>
    /// Representa a interface que um item de linha de mapa genérico deve possuir.
    /// </summary>
    /// <typeparam name="TData">A estrutura do dado</typeparam>
    /// <typeparam name="TCarga">A estrutura de carga</typeparam>
    /// <typeparam name="TLinha">A estrutura da linha</typeparam>
    public interface IMapaLinhaItem<TData, TCarga, TLinha> : IMapaLinhaItem, IEnumerable<IMapaItem<TData, TCarga, TLinha>>
    {
        TLinha Linha { get; }

        TData this[TCarga carga] { get; set; }
    }

    /// <summary>
    /// Non-generic view of a single map cell, with its row, load and data as objects.
    /// </summary>
    public interface IMapaItem : IEquatable<IMapaItem>
    {
        object Linha { get; }

        object Carga { get; }

        object Data { get; }
    }

    /// <summary>
    /// The parameters are covariant (out) because every member is read-only.
    /// </summary>
    public interface IMapaItem<out TData, out TCarga, out TLinha> : IMapaItem
    {
        TLinha Linha { get; }

        TCarga Carga { get; }

        TData Data { get; }
    }
}
