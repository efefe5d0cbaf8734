/*
 * Stores a grid of values addressed by a row key and a load key, with every cell set to default
 * when built. Mapa owns one MapaLinhaItem per row, each of which maps load keys to values.
 * Enumerating a Mapa yields its rows in the order the row keys were given. Enumerating a row
 * yields a new MapaItem per load, holding that load's value at the time it is read. The
 * object-typed indexers cast to the generic key and value types, so a key or value of the wrong
 * type throws InvalidCastException.
 */
using Almeto.Extensions;
using StreamExtensions;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ALMETO.Core
{
    /// <summary>
    /// A map of data by row and load keys: built from its row keys and load keys with every cell at
    /// default; rows are enumerated in the order of the row keys given.
    /// </summary>
    [Serializable]
    public class Mapa<TData, TCarga, TLinha> : IMapa<TData, TCarga, TLinha>
        where TData : IEquatable<TData>
        where TCarga : IEquatable<TCarga>
        where TLinha : IEquatable<TLinha>
    {
        /// <summary>
        /// Keeps the row order for enumeration, since the dictionary beside it does not promise an
        /// order.
        /// </summary>
        private readonly List<TLinha> _linhas;
        private readonly IDictionary<TLinha, MapaLinhaItem<TData, TCarga, TLinha>> _linhaMapper;

        public Mapa(IEnumerable<TLinha> linhas, IEnumerable<TCarga> cargas)
        {
            // The row keys are copied, so later changes to the caller's sequence do not affect the
            // map.
            _linhas = new List<TLinha>(linhas);
            _linhaMapper = new Dictionary<TLinha, MapaLinhaItem<TData, TCarga, TLinha>>();

            // The load keys are copied into a list because they are walked once per row; a
            // one-pass sequence would otherwise fill only the first row.
            var listaCargas = new List<TCarga>(cargas);
            foreach (var linha in _linhas)
            {
                var item = new MapaLinhaItem<TData, TCarga, TLinha>(linha);
                // A duplicate load key just writes the same cell again, so it has no effect.
                foreach (var carga in listaCargas)
                    item[carga] = default(TData);
                // Add throws ArgumentException on a duplicate row key, so row keys must be unique.
                _linhaMapper.Add(linha, item);
            }
        }

        public TData this[TLinha linha, TCarga carga]
        {
            // A row or load key that is not in the map throws KeyNotFoundException.
            get => _linhaMapper[linha][carga];
            // The row must exist, but an unknown load key is added to that row only, not to the
            // other rows.
            set => _linhaMapper[linha][carga] = value;
        }

        public IMapaLinhaItem<TData, TCarga, TLinha> this[TLinha linha] => _linhaMapper[linha];

        /// <summary>
        /// Example: with int row and load keys, passing a string as the row key throws
        /// InvalidCastException before any lookup.
        /// </summary>
        public object this[object linha, object carga]
        {
            get => this[(TLinha)linha, (TCarga)carga];
            set => this[(TLinha)linha, (TCarga)carga] = (TData)value;
        }

        IMapaLinhaItem IMapa.this[object linha] => this[(TLinha)linha];

        public IEnumerator<IMapaLinhaItem<TData, TCarga, TLinha>> GetEnumerator() => CreateEnumerator();

        IEnumerator<IMapaLinhaItem> IEnumerable<IMapaLinhaItem>.GetEnumerator() => CreateEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => CreateEnumerator();

        private IEnumerator<IMapaLinhaItem<TData, TCarga, TLinha>> CreateEnumerator()
        {
            // The enumerator shares this map, so values read during enumeration reflect writes
            // made before each step.
            return new MapaEnumerator<TData, TCarga, TLinha>(_linhas, this);
        }
    }

    public class MapaEnumerator<TData, TCarga, TLinha> : IEnumerator<IMapaLinhaItem<TData, TCarga, TLinha>>
    {
        private readonly IMapa<TData, TCarga, TLinha> _mapa;
        private readonly IEnumerator<TLinha> _linhas;

        public MapaEnumerator(IEnumerable<TLinha> linhas, IMapa<TData, TCarga, TLinha> mapa)
        {
            // Each enumerator takes its own walk over the row list, so several enumerations can
            // run at once.
            _linhas = linhas.GetEnumerator();
            _mapa = mapa;
        }

        public IMapaLinhaItem<TData, TCarga, TLinha> Current => GetCurrent();

        public void Dispose() => _linhas.Dispose();

        object IEnumerator.Current => GetCurrent();

        public bool MoveNext() => _linhas.MoveNext();

        public void Reset() => _linhas.Reset();

        private IMapaLinhaItem<TData, TCarga, TLinha> GetCurrent()
        {
            // Each row is looked up only when Current is read; nothing is cached between steps.
            return _mapa[_linhas.Current];
        }
    }

    [Serializable]
    public class MapaItem<TData, TCarga, TLinha> : IMapaItem<TData, TCarga, TLinha>
        where TData : IEquatable<TData>
        where TCarga : IEquatable<TCarga>
        where TLinha : IEquatable<TLinha>
    {
        /// <summary>
        /// The values are set once here; the setters are protected, so outside code cannot change
        /// an item later.
        /// </summary>
        public MapaItem(TLinha linha, TCarga carga, TData data)
        {
            Linha = linha;
            Carga = carga;
            Data = data;
        }

        public TLinha Linha { get; protected set; }

        public TCarga Carga { get; protected set; }

        public TData Data { get; protected set; }

        object IMapaItem.Linha => Linha;

        object IMapaItem.Carga => Carga;

        object IMapaItem.Data => Data;

        public bool Equals(IMapaItem other)
        {
            // An item with different type arguments fails this cast and compares as not equal.
            IMapaItem<TData, TCarga, TLinha> item = other as IMapaItem<TData, TCarga, TLinha>;

            if (item == null)
                return false;

            if (!Linha.Equals(item.Linha))
                return false;

            if (!Carga.Equals(item.Carga))
                return false;

            // Equal only when row, load and value all match, each compared with its own Equals.
            return Data.Equals(item.Data);
        }
    }

    public class MapaLinhaEnumerator<TData, TCarga, TLinha> 
        : IEnumerator<IMapaItem<TData, TCarga, TLinha>> 
        where TData : IEquatable<TData> 
        where TCarga : IEquatable<TCarga>
        where TLinha : IEquatable<TLinha>
    {
        private readonly IMapaLinhaItem<TData, TCarga, TLinha> _linha;
        private readonly IEnumerator<TCarga> _cargas;

        public MapaLinhaEnumerator(IEnumerable<TCarga> cargas, IMapaLinhaItem<TData, TCarga, TLinha> linha)
        {
            _cargas = cargas.GetEnumerator();
            _linha = linha;
        }

        public IMapaItem<TData, TCarga, TLinha> Current => GetCurrent();

        public void Dispose() => _cargas.Dispose();

        object IEnumerator.Current => GetCurrent();

        public bool MoveNext() => _cargas.MoveNext();

        public void Reset() => _cargas.Reset();

        public IMapaItem<TData, TCarga, TLinha> GetCurrent()
        {
            TCarga carga = _cargas.Current;
            // A new item is built on every read of Current, so two reads give equal but distinct
            // objects.
            return new MapaItem<TData, TCarga, TLinha>(_linha.Linha, carga, _linha[carga]);
        }
    }

    [Serializable]
    public class MapaLinhaItem<TData, TCarga, TLinha> 
        : IMapaLinhaItem<TData, TCarga, TLinha>
        where TData : IEquatable<TData>
        where TCarga : IEquatable<TCarga>
        where TLinha : IEquatable<TLinha>
    {
        /// <summary>
        /// Holds this row's cells; its keys are the loads this row knows about.
        /// </summary>
        private readonly IDictionary<TCarga, TData> _cargaDataMapper;

        public MapaLinhaItem(TLinha linha)
        {
            Linha = linha;
            _cargaDataMapper = new Dictionary<TCarga, TData>();
        }

        public TLinha Linha { get; protected set; }

        public TData this[TCarga carga]
        {
            get => _cargaDataMapper[carga];
            set => _cargaDataMapper[carga] = value;
        }

        public IEnumerator<IMapaItem<TData, TCarga, TLinha>> GetEnumerator() => CreateEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => CreateEnumerator();

        object IMapaLinhaItem.Linha => Linha;

        public object this[object carga]
        {
            get => this[(TCarga)carga];
            set => this[(TCarga)carga] = (TData)value;
        }

        IEnumerator<IMapaItem> IEnumerable<IMapaItem>.GetEnumerator() => CreateEnumerator();

        private IEnumerator<IMapaItem<TData, TCarga, TLinha>> CreateEnumerator()
        {
            // The loads come from the dictionary's keys, so a load added to this row through the
            // setter is also enumerated.
            return new MapaLinhaEnumerator<TData, TCarga, TLinha>(_cargaDataMapper.Keys, this);
        }
    }
}
